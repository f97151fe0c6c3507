/*
 * Holds one benchmark result in a result package and keeps parsed views of it for the UI.
 * BuildResult or Load fill the package, and both then re-parse the stored XML string into
 * OfflineXml, Results, the GPU, CPU and finish-time strings and ResultGuid; Clear empties the
 * package. Post uses ResultGuid to ask the results server whether the result already has a page.
 * It uploads the result through the package only when there is no page and validation was asked
 * for, and it may then open the page in the default browser. Failures are stored in
 * LastOnlineValidationError, passed to SimpleErrorHandler and then thrown, so the caller's flow
 * stops.
 */
using System;
using Minotec.BenchmarkUtility;
using Minotec.BenchmarkUtility.Monitoring;
using System.Timers;
using System.Xml;
using System.Globalization;
using Microsoft.Win32;
using System.Diagnostics;
using System.Net;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UICore.Code
{
	public class ResultManager
	{
		/// <summary>
		/// Owns the result data: Result, MonitoringData and SystemInfo read straight from it, while
		/// the parsed views below are rebuilt from its Result string.
		/// </summary>
		private IResultPackage m_ResultPackage;
		/// <summary>
		/// BuildResult sets this before parsing and Load sets it only after parsing succeeds; only
		/// Clear sets it back to false.
		/// </summary>
		private bool m_HasResult = false;

		/// <summary>
		/// Cleared at the start of each Post, so it describes only the latest attempt.
		/// </summary>
		public Error LastOnlineValidationError { get; private set; }
		/// <summary>
		/// Parsed server reply for ResultGuid, read through dynamic member access; null before a
		/// lookup, after a 404 reply or after a failed lookup.
		/// </summary>
		public dynamic BenchmarkRunJson { get; private set; }
		/// <summary>
		/// Replaced on every ExtractOffLineInfo, so a document set through this setter is lost on
		/// the next BuildResult, Load or Reparse.
		/// </summary>
		public XmlDocument OfflineXml { get; set; }
		public Results Results { get; private set; }

		public string Result
		{
			get { return m_ResultPackage.Result; }
		}

		public MonitoringData MonitoringData
		{
			get { return m_ResultPackage.MonitoringData; }
		}

		public byte[] SystemInfo
		{
			get { return m_ResultPackage.SystemInfoData; }
		}

		public bool HasResult
		{
			get { return m_HasResult; }
		}

		/// <summary>
		/// Post treats null as "the server has no page for this result", which is the case where an
		/// upload may happen.
		/// </summary>
		private string ViewResultOnlineUrl { get; set; }

		public string OffLineGpuInfo { get; private set; }
		public string OffLineCpuInfo { get; private set; }
		public string OffLineTime { get; private set; }
		/// <summary>
		/// Taken from the result_id info entry of the result XML; it is the key for the server
		/// lookup.
		/// </summary>
		public Guid ResultGuid { get; private set; }

		public ResultManager()
		{
			// The new, empty package is stamped with product data and server URLs so it is ready
			// for BuildResult or Load.
			IBenchmarkUtilityFactory factory = new BenchmarkUtilityFactory();
			m_ResultPackage = factory.CreateResultPackage();

			InitializeExporter();
		}

		public void BuildResult(XmlDocument resultXml, ISystemInfo systemInfo, IBenchmarkRun run)
		{
			// The package gets the XML, monitoring data and system info before ExtractOffLineInfo
			// parses Result, and HasResult is already true if that parsing throws.
			m_HasResult = true;
			m_ResultPackage.Result = resultXml.OuterXml;
			m_ResultPackage.MonitoringData = run.MonitoringData;
			m_ResultPackage.ReadSystemInfo(systemInfo);

			ExtractOffLineInfo();
		}

		public void Clear()
		{
			m_ResultPackage.Clear();
			// Re-stamps metadata and server URLs after the package is cleared, so the URLs pick up
			// the locale current at this moment.
			InitializeExporter();
			m_HasResult = false;
		}

		public void Load(string filename)
		{
			// HasResult turns true only after parsing succeeds, so a file that fails to parse
			// leaves the previous flag unchanged.
			m_ResultPackage.Load(filename);
			ExtractOffLineInfo();			
			m_HasResult = true;
		}

		public void Reparse()
		{
			// Rebuilds the parsed views from the package's current Result string without touching
			// the package itself.
			ExtractOffLineInfo();
		}

		public void Save(string filename)
		{
			m_ResultPackage.Save(filename);
		}

		private void AttemptLoadingBenchmarkRunJsonByGuid(OnlineInstructions onlineInstructions)
		{
			// Reset first, so a failed or 404 lookup never leaves the previous result's JSON or
			// page URL behind.
			BenchmarkRunJson = null;
			ViewResultOnlineUrl = null;

			// The locale is read on each call, so the lookup follows the locale current at that
			// moment.
			string uri = "http://www.results-site.example/proxycon/api/v0001/3dm/benchmarkRun?resultUuid=" + ResultGuid.ToString() + "&" + LocaleHolder.Instance.CurrentLocaleUriAttribute;

			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);

			try
			{
				// GetResponse throws WebException for error codes such as 404, so both the else
				// branch and the catch route status errors to the same handler.
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
					if (response.StatusCode == HttpStatusCode.OK)
					{
						HandleBmRunJsonOkResponse(response);
					}
					else
					{
						HandleBmRunJsonProtocolError(response, onlineInstructions);
					}
				}
			}
			catch (WebException exception)
			{
				// ProtocolError means the server answered with an error status, which is handled
				// like a non-OK reply; any other failure, such as a refused connection or a
				// timeout, is reported as NotSent and rethrown.
				if (exception.Status == WebExceptionStatus.ProtocolError)
				{
					using (HttpWebResponse errorResponse = (HttpWebResponse)exception.Response)
					{
						HandleBmRunJsonProtocolError(errorResponse, onlineInstructions);
					}
				}
				else
				{
					HandleOnlineValidationError(
						new OnlineValidationError(
							this,
							MessageCodeEnum.NotSent,
							"Connecting to www.results-site.example failed. Are you connected to network?",
							exception.ToString(),
							onlineInstructions
						)
					);

					// Throwing an exception might not always be wise, but we don't have any other way of interrupting the normal execution of a non-dev UI user
					throw exception;
				}
			}
		}

		/// <summary>
		/// Stores the error for callers before handing it to the shared handler;
		/// ClearOnlineValidationError undoes both for the OnlineValidation topic.
		/// </summary>
		private void HandleOnlineValidationError(OnlineValidationError error)
		{
			LastOnlineValidationError = error;
			SimpleErrorHandler.Instance.Handle(error);
		}

		private void ClearOnlineValidationError()
		{
			SimpleErrorHandler.Instance.ClearErrors(ErrorTopic.OnlineValidation);
			LastOnlineValidationError = null;
		}

		private void HandleBmRunJsonOkResponse(HttpWebResponse response)
		{
			string rawJson;
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				rawJson = reader.ReadToEnd();
			}

			// Member access on the parsed JObject is dynamic, so a reply without landingUri yields
			// null here.
			BenchmarkRunJson = JObject.Parse(rawJson);
			ViewResultOnlineUrl = BenchmarkRunJson.landingUri;

			// An empty landingUri becomes null so that Post treats it as "no page yet" and may
			// upload.
			if (ViewResultOnlineUrl != null && ViewResultOnlineUrl.Length == 0)
			{
				ViewResultOnlineUrl = null;
			}
		}

		private void HandleBmRunJsonProtocolError(HttpWebResponse response, OnlineInstructions onlineInstructions)
		{
			// Any status other than 404 records a ServerNotReachable error with the status code
			// and text, then throws to stop Post.
			if (response.StatusCode == HttpStatusCode.NotFound)
			{
				// Means there is probably no result for the Guid at the server. Anyway, NotFound must always be handled as non-error because
				// it is completely common for results and there are no results registered at the server.
				BenchmarkRunJson = null;
			}
			else
			{
				HandleOnlineValidationError(
					new OnlineValidationError(
						this,
						MessageCodeEnum.ServerNotReachable,
						"Connecting to www.results-site.example failed. Please try again later. ",
						response.StatusCode + " " + response.StatusDescription,
						onlineInstructions
					)
				);

				// Throwing an exception might not always be wise, but we don't have any other way of interrupting the normal execution of a non-dev UI user
				throw new Exception("Connecting to www.results-site.example failed");
			}
		}


		public void Post(OnlineInstructions onlineInstructions)
		{
			// Throws before the previous error is cleared, so an earlier LastOnlineValidationError
			// survives this case.
			if (!onlineInstructions.IsSomeOnlineFeatureEnabled)
				throw new Exception("No online features enabled!");

			ClearOnlineValidationError();
			// The first lookup tells whether this ResultGuid already has a page on the server; if
			// it does, nothing is uploaded again.
			AttemptLoadingBenchmarkRunJsonByGuid(onlineInstructions);

			if (ViewResultOnlineUrl != null)
			{
				ViewResultOnline(onlineInstructions);
			}
			else
			{
				if (!onlineInstructions.Validate) return; // No one likes when this happens, but it's the best we can do in UI yet

				// The server choice selects one of the receiver URLs set in InitializeExporter;
				// both settings must be in place before the package's Post is called.
				m_ResultPackage.Server = onlineInstructions.ServerChoice;
				m_ResultPackage.HideResult = onlineInstructions.HideResult;
				m_ResultPackage.Post();

				// The package's Post returns while the upload runs; polling every 10 ms blocks the
				// calling thread until IsPosting turns false.
				while (m_ResultPackage.IsPosting)
				{
					System.Threading.Thread.Sleep(10);
				}

				if (m_ResultPackage.GetPostSuccess())
				{
					AttemptLoadingBenchmarkRunJsonByGuid(onlineInstructions); // Actually, we should know the landingUri after a successful post. But to keep things more simple it's easier to just load BenchmarkRun JSON

					// The URL from the post response replaces any landingUri picked up by the
					// reload, so the browser opens the page the upload returned.
					ViewResultOnlineUrl = m_ResultPackage.GetPostResponseUrl();
					ViewResultOnline(onlineInstructions);
				}
				else
				{
					// A non-empty response URL is attached to the error as a Uri, and new Uri
					// throws if that text is not an absolute URI.
					var postResponseUrl = m_ResultPackage.GetPostResponseUrl();
					if (postResponseUrl != null && postResponseUrl != "")
					{
						HandleOnlineValidationError(new OnlineValidationError(
						this,
						MessageCodeEnum.ServerNotReachable,
						"Posting result to www.results-site.example failed",
						m_ResultPackage.GetPostError(),
						new Uri(postResponseUrl),
						onlineInstructions
					));
					}
					else
					{
						HandleOnlineValidationError(new OnlineValidationError(
						this,
						MessageCodeEnum.ServerNotReachable,
						"Posting result to www.results-site.example failed",
						m_ResultPackage.GetPostError(),
						onlineInstructions
					));
					}
					// Throwing an exception might not always be wise, but we don't have any other way of interrupting the normal execution of a non-dev UI user
					throw new Exception("Posting result to www.results-site.example failed: " + m_ResultPackage.GetPostError());
				}
			}
		}

		/// <summary>
		/// Opens the page only when ViewOnline is set and only for an absolute http or https URL;
		/// anything else, including null, returns silently.
		/// </summary>
		private void ViewResultOnline(OnlineInstructions onlineInstructions)
		{
			if (onlineInstructions.ViewOnline)
			{
				Uri resultUri;
				if (!Uri.TryCreate(ViewResultOnlineUrl, UriKind.Absolute, out resultUri)
					|| (resultUri.Scheme != Uri.UriSchemeHttp && resultUri.Scheme != Uri.UriSchemeHttps))
				{
					return;
				}

				// UseShellExecute hands the URL to the shell, which opens it with the default
				// handler; disposing the Process object only releases the local handle, and the
				// browser keeps running.
				using (Process browserProcess = new Process())
				{
					browserProcess.StartInfo.UseShellExecute = true;
					browserProcess.StartInfo.FileName = resultUri.AbsoluteUri;
					browserProcess.Start();
				}
			}
		}

		/// <summary>
		/// Returns the chosen path, or an empty string on cancel; on success the process's current
		/// directory moves to the file's folder, so the next dialog opens there.
		/// </summary>
		public static string OpenFileDialog()
		{
			OpenFileDialog d = new OpenFileDialog();
			d.Title = "Open 3DMark result file";
			d.Filter = "3DMark result files (*." + Id.FileNameExtension + ")|*." + Id.FileNameExtension;
			d.InitialDirectory = Directory.GetCurrentDirectory();
			if (d.ShowDialog().GetValueOrDefault() == true)
			{
				Directory.SetCurrentDirectory(Path.GetDirectoryName(d.FileName));
				return d.FileName;
			}
			else
				return "";
		}

		/// <summary>
		/// On cancel, FileNames is returned as the dialog left it; on success, the first file's
		/// folder becomes the current directory.
		/// </summary>
		public static string[] OpenFilesDialog()
		{
			OpenFileDialog d = new OpenFileDialog();
			d.Title = "Open 3DMark result file";
			d.Filter = "3DMark result files (*." + Id.FileNameExtension + ")|*." + Id.FileNameExtension;
			d.Multiselect = true;
			d.InitialDirectory = Directory.GetCurrentDirectory();
			if (d.ShowDialog().GetValueOrDefault() == true)
			{
				Directory.SetCurrentDirectory(Path.GetDirectoryName(d.FileNames[0]));
			}
			return d.FileNames;
		}

		/// <summary>
		/// Suggests "default" plus the result extension as the file name; it follows the same
		/// return and directory rules as OpenFileDialog.
		/// </summary>
		public static string SaveFileDialog()
		{
			SaveFileDialog d = new SaveFileDialog();
			d.Title = "Save 3DMark result file";
			d.Filter = "3DMark result files (*." + Id.FileNameExtension + ")|*." + Id.FileNameExtension;
			d.FileName = "default." + Id.FileNameExtension;
			d.InitialDirectory = Directory.GetCurrentDirectory();
			if (d.ShowDialog().GetValueOrDefault() == true)
			{
				Directory.SetCurrentDirectory(Path.GetDirectoryName(d.FileName));
				return d.FileName;
			}
			else
				return "";
		}

		/// <summary>
		/// Writes the product and result format identifiers, plus one receiver URL for each
		/// ServerChoice; Post picks among the URLs through m_ResultPackage.Server.
		/// </summary>
		private void InitializeExporter()
		{
			m_ResultPackage.ProductId = "3DMark for Windows";
			m_ResultPackage.ProductVersion = VersionNumbers.Instance.UiVersion;
			m_ResultPackage.ResultVersion = "3";
			m_ResultPackage.CustomVersion = "0";

			m_ResultPackage.SystemInfoVersion = VersionNumbers.Instance.SystemInfoVersion;

			// Setup url's
			m_ResultPackage.SetUrl(ServerChoice.Local, "http://127.0.0.1/receiver/3dm?" + LocaleHolder.Instance.CurrentLocaleUriAttribute);
			m_ResultPackage.SetUrl(ServerChoice.Dev, "http://dev.results-site.example/receiver/3dm?hackUuidToBeUnique=1&" + LocaleHolder.Instance.CurrentLocaleUriAttribute);
			m_ResultPackage.SetUrl(ServerChoice.Production, "http://www.results-site.example/receiver/3dm?" + LocaleHolder.Instance.CurrentLocaleUriAttribute);
		}

		/// <summary>
		/// Returns the InnerXml of the first match, or an empty string when nothing matches, so
		/// callers detect a missing entry by its length.
		/// </summary>
		private static string ExtractInnerXml(XmlNode node, string xpath)
		{
			XmlNode n = node.SelectSingleNode(xpath);
			if (n == null)
				return "";
			return n.InnerXml;
		}

		/// <summary>
		/// A missing primary_result gives "-"; otherwise the text is parsed with invariant rules
		/// and written with two decimals in the current culture, so "41.5" becomes "41.50".
		/// </summary>
		private static string ExtractWorkloadResult(XmlNode node, string name)
		{
			string value = ExtractInnerXml(node, "//workload[name=\"" + name + "\"]/results/result/primary_result");
			if (value == "")
				return "-";
			else
				return float.Parse(value, NumberFormatInfo.InvariantInfo).ToString("f2");
		}

		private void ExtractOffLineInfo()
		{
			// OfflineXml is replaced before LoadXml runs, so if Result is malformed it is left as
			// an empty document while the other fields keep their old values.
			OfflineXml = new XmlDocument();
			OfflineXml.LoadXml(Result);
			Results = ResultXmlUtil.ExtractTestResults(OfflineXml);
			OffLineGpuInfo = ExtractInnerXml(OfflineXml, "//info[name=\"system_gpu\"]/value");
			OffLineCpuInfo = ExtractInnerXml(OfflineXml, "//info[name=\"system_cpu\"]/value");
			string time = ExtractInnerXml(OfflineXml, "//info[name=\"benchmark_finish_time\"]/value");
			if (time.Length > 0)
			{
				// RoundtripKind keeps the kind stated in the text, so ToLocalTime converts a UTC
				// or offset time to the machine's zone; the output string uses the current
				// culture.
				System.DateTime timeParsed = DateTime.Parse(time, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.RoundtripKind);
				OffLineTime = timeParsed.ToLocalTime().ToString();
			}
			else
				OffLineTime = "";
			// Guid.Parse throws on an empty string, so a result without a result_id entry makes
			// BuildResult, Load and Reparse throw here, after the other fields have been set.
			ResultGuid = Guid.Parse(ExtractInnerXml(OfflineXml, "//info[name=\"result_id\"]/value"));
		}
	}
}

/*
 * Runs result XML through an exporter from the shared factory and keeps the output in Xml. View
 * and Save read that property, so a Format overload must run first. ViewSaved opens a chosen file
 * directly. CombineSaved loads several chosen files, merges them through Format and then offers
 * Save. ShellView hands a file path to the shell, which opens it in the associated program.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Minotec.BenchmarkUtility;
using Microsoft.Win32;

namespace UICore.Code
{
	public class ResultFormatter
	{
		public XmlDocument Xml { get; private set; }

		public ResultFormatter()
		{

		}

		/// <summary>
		/// Converts to XElement for the exporter, exports at the Everything detail level, and
		/// converts back so Xml replaces any earlier output.
		/// </summary>
		public void Format(XmlDocument result)
		{
			XElement xElementIn = XmlConversion.ToXElement(result);
			IBenchmarkUtilityFactory utilFactory = BenchmarkUtilityFactory.Instance;
			IResultExporter xExporter = utilFactory.CreateResultExporter();
			XElement xElementOut = xExporter.Export(xElementIn, ResultExporterDetailLevel.Everything);
			Xml = XmlConversion.ToXmlDocument(xElementOut);
		}

		public void Format(IEnumerable<XmlDocument> results)
		{
			var xElements = new List<XElement>();
			for (int i = 0; i < results.Count(); ++i)
			{
				xElements.Add(XmlConversion.ToXElement(results.ElementAt(i)));
			}
			IBenchmarkUtilityFactory utilFactory = BenchmarkUtilityFactory.Instance;
			IResultExporter xExporter = utilFactory.CreateResultExporter();
			// Passes null for the file-name map, so the exporter gets no source names.
			XElement xElementOut = xExporter.Export(xElements, null, ResultExporterDetailLevel.Everything);

			Xml = XmlConversion.ToXmlDocument(xElementOut);
		}

		/// <summary>
		/// filenames must have at least as many entries as results, matched by position. Each
		/// converted element is the key to its file name in the map given to the exporter.
		/// </summary>
		public void Format(IEnumerable<XmlDocument> results, string[] filenames)
		{
			var xElements = new List<XElement>();
			var xElementsFileNames = new Dictionary<XElement, string>();
			for (int i = 0; i < results.Count(); ++i)
			{
				XElement xe = XmlConversion.ToXElement(results.ElementAt(i));
				xElements.Add(xe);
				xElementsFileNames.Add(xe, filenames[i]);
			}
			IBenchmarkUtilityFactory utilFactory = BenchmarkUtilityFactory.Instance;
			IResultExporter xExporter = utilFactory.CreateResultExporter();
			XElement xElementOut = xExporter.Export(xElements, xElementsFileNames, ResultExporterDetailLevel.Everything);

			Xml = XmlConversion.ToXmlDocument(xElementOut);
		}

		/// <summary>
		/// A random temp name keeps each view from overwriting an earlier one; the file is not
		/// deleted here.
		/// </summary>
		public void View()
		{
			var filename = System.IO.Path.Combine(
				System.IO.Path.GetTempPath(),
				"3DMark_" + System.IO.Path.GetRandomFileName() + ".xml");

			Xml.Save(filename);
			ShellView(filename);
		}

		public void Save()
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Title = "Save XML result file";
			dialog.Filter = "XML files (*.xml)|*.xml";
			dialog.FileName = "3DMarkResult.xml";

			bool? fileSelected = dialog.ShowDialog();

			// Writes only when the dialog returns true; cancel and null leave Xml unsaved.
			if (fileSelected.GetValueOrDefault() && fileSelected.HasValue)
			{
				Xml.Save(dialog.FileName);
			}
		}

		public void ViewSaved()
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Title = "Open XML result file";
			dialog.Filter = "XML files (*.xml)|*.xml";

			bool? fileSelected = dialog.ShowDialog();

			if (fileSelected.GetValueOrDefault() && fileSelected.HasValue)
			{
				ShellView(dialog.FileName);
			}
		}

		/// <summary>
		/// With XmlResolver set to null, Load does not fetch external resources. A file that fails
		/// to load throws before Format, so nothing is merged or saved.
		/// </summary>
		public void CombineSaved()
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Title = "Open XML result file";
			dialog.Filter = "XML files (*.xml)|*.xml";
			dialog.Multiselect = true;

			bool? fileSelected = dialog.ShowDialog();

			if (fileSelected.GetValueOrDefault() && fileSelected.HasValue)
			{
				var results = new List<XmlDocument>(dialog.FileNames.Length);
				foreach (string filename in dialog.FileNames)
				{
					XmlDocument result = new XmlDocument();
					result.XmlResolver = null;
					result.Load(filename);
					results.Add(result);
				}
				// Format replaces Xml with the merged document before Save shows its dialog.
				Format(results);
				Save();
			}

		}

		private class ResultFilePair
		{
			public XmlElement Result;
			public string File;
			public ResultFilePair(XmlElement result, string file)
			{
				Result = result;
				File = file;
			}
		}

		/// <summary>
		/// The node is brought into the parent's document before appending: an element is imported
		/// deeply and stripped of its attributes; an attribute becomes an element named after it,
		/// holding its value. Any other node, including null, becomes defaultElement holding
		/// defaultValue. InnerXml parses the value as markup.
		/// </summary>
		private void AppendForeign(XmlElement parent, XmlNode foreign, string defaultElement, string defaultValue)
		{
			var el = foreign as XmlElement;
			var att = foreign as XmlAttribute;
			if (el != null)
			{
				el = parent.OwnerDocument.ImportNode(el, true) as XmlElement;
				el.RemoveAllAttributes();
			}
			else if (att != null)
			{
				el = parent.OwnerDocument.CreateElement(att.Name);
				el.InnerXml = att.Value;
			}
			else
			{
				el = parent.OwnerDocument.CreateElement(defaultElement);
				el.InnerXml = defaultValue;
			}
			parent.AppendChild(el);
		}

		/// <summary>
		/// Adds one "column" child whose content is parsed from header as XML.
		/// </summary>
		private void AppendHeaderColumn(XmlElement row, string header)
		{
			XmlElement cell = row.OwnerDocument.CreateElement("column");
			cell.InnerXml = header;
			row.AppendChild(cell);
		}

		private void ShellView(string filename)
		{
			using (System.Diagnostics.Process proc = new System.Diagnostics.Process())
			{
				// Shell execution opens the file with its associated program. Disposing the
				// Process object leaves that program running.
				proc.StartInfo.UseShellExecute = true;
				proc.StartInfo.FileName = filename;
				proc.Start();
			}
		}

	}
}

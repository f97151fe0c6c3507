/*
 * Assembles the result XML document for one benchmark run and computes summary scores into it. The
 * constructor starts a document that holds only a declaration. The first AddBenchmarkRunResults
 * call supplies the root element, and later calls merge their set elements under the existing sets
 * node. Calculate3DMarkScore first rebuilds the document with application info, then reads each
 * workload's primary result through ResultXmlUtil. From those it derives graphics, physics,
 * combined and overall scores and appends them as one results element under /benchmark. Xml,
 * ResultXmlAsString and Save expose the finished document.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using Minotec.BenchmarkUtility;
using System.IO;
using System.Globalization;

namespace UICore.Code
{
	public class ResultXmlBuilder
	{
		/// <summary>
		/// AddApplicationInfo replaces this document's whole content, so node references taken
		/// before Calculate3DMarkScore go stale.
		/// </summary>
		private XmlDocument m_xml;

		public ResultXmlBuilder()
		{
			Preset = new Preset(Preset.Enum.Custom);
			m_xml = new XmlDocument();
			// Only the declaration is present at this point, so the first AddBenchmarkRunResults
			// call takes the else branch and supplies the root element.
			m_xml.AppendChild(m_xml.CreateXmlDeclaration("1.0", "utf-8", null));
		}

		public bool ValidCustomSettings { get; set; } // Whether user overridden settings are valid
		public Preset Preset { get; set; }
		public XmlDocument Xml
		{
			get { return m_xml; }
		}

		public void AddBenchmarkRunResults(string results)
		{
			// Once a sets element exists, later runs contribute only their set elements;
			// everything else in their text is dropped.
			XmlNode parent = m_xml.SelectSingleNode("//sets");
			if (parent != null)
			{
				// Parsing into a scratch document lets the new text be queried without touching
				// m_xml; ImportNode then copies each set into m_xml, because nodes from another
				// document cannot be appended directly. For example, a second call with a
				// benchmark/sets/set B adds set B after the existing sets' children.
				XmlDocument d = new XmlDocument();
				XmlDocumentFragment f = d.CreateDocumentFragment();
				f.InnerXml = results;
				d.AppendChild(f);
				XmlNodeList nodes = d.SelectNodes("//sets/set");
				foreach (XmlNode n in nodes)
				{
					XmlNode copiedNode = m_xml.ImportNode(n, true);
					parent.AppendChild(copiedNode);
				}
			}
			else
			{
				// First results, no parent node
				XmlDocumentFragment f = m_xml.CreateDocumentFragment();
				// The text becomes the document root, so it must hold exactly one element;
				// Calculate3DMarkScore later needs that root to be named benchmark.
				f.InnerXml = results;
				m_xml.AppendChild(f);
			}
		}

		/// <summary>
		/// The result element is built as raw text, so name, value and status go in unescaped and
		/// must already be valid XML text; an empty value gives an empty value element, which
		/// ExtractTestScore leaves unparsed.
		/// </summary>
		private void AppendResult(XmlElement results, string name, string value, string status)
		{
			string newResult = "";
			newResult += "<result>\n";
			newResult += "    <name>" + name + "</name>\n";
			newResult += "    <value unit=\"\">" + value + "</value>\n";
			newResult += "    <status>" + status + "</status>\n";
			newResult += "</result>\n";

			XmlDocumentFragment f = m_xml.CreateDocumentFragment();
			f.InnerXml = newResult;
			results.AppendChild(f);
		}

		public void Calculate3DMarkScore()
		{
			// Runs first because it reloads m_xml with the builder's output, and every score read
			// below comes from that reloaded document.
			AddApplicationInfo();
			// Overall scores are only calculated when every part of the test is valid.

			// 3dm11 scores:
			int overallP = 0;
			int graphicsP = 0;
			int physicsP = 0;

			int overallX = 0;
			int graphicsX = 0;
			int physicsX = 0;

			int overallU = 0;
			int graphicsU = 0;
			int physicsU = 0;

			int overallCG = 0;
			int graphicsCG = 0;
			int physicsCG = 0;

			int overallFSP = 0;
			int graphicsFSP = 0;
			int physicsFSP = 0;
			int combinedFSP = 0;

			int overallFSX = 0;
			int graphicsFSX = 0;
			int physicsFSX = 0;
			int combinedFSX = 0;

			bool valid3dm11P = false;
			bool valid3dm11X = false;
			bool valid3dm11U = false;
			bool validcg = false;
			bool validfsp = false;
			bool validfsx = false;

			// 3dm11
			Score gt1p = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L9GT1P);
			Score gt2p = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L9GT2P);
			Score pcp = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L9PTP);
			// The graphics score is 460 divided by the sum of the two tests' reciprocals; for
			// example, 40 and 60 give 460 / (0.025 + 0.016667) = 11040, and the int cast
			// truncates.
			graphicsP = (int)(460f / (1f / gt1p.Value + 1f / gt2p.Value));
			// The physics score is 315 times the physics value, so 20 gives 6300.
			physicsP = (int)(315f * pcp.Value);

			// Graphics and physics scores are always written, but the overall score needs every
			// part to be valid for this preset; otherwise it is written as an empty value.
			if (gt1p.isScoreValid(Id.PresetL9Performance, ValidCustomSettings) && gt2p.isScoreValid(Id.PresetL9Performance, ValidCustomSettings) && pcp.isScoreValid(Id.PresetL9Performance, ValidCustomSettings))
			{

				valid3dm11P = true;
				float g = 0.7777778f;
				float p = 0.22222222f;
				// This is a weighted harmonic mean whose weights sum to 1: graphics 11040 and
				// physics 6300 give 1 / (0.7777778/11040 + 0.22222222/6300) ≈ 9458.6, which is
				// truncated to 9458.
				overallP = (int)((g + p) / (g / graphicsP + p / physicsP));
			}

			// The X, U and CG groups below repeat the same scheme with their own workload ids and
			// validity preset.
			Score gt1x = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L9GT1X);
			Score gt2x = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L9GT2X);
			Score pcx = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L9PTX);
			graphicsX = (int)(460f / (1f / gt1x.Value + 1f / gt2x.Value));
			physicsX = (int)(315f * pcx.Value);
			if (gt1x.isScoreValid(Id.PresetL9Extreme, ValidCustomSettings) && gt2x.isScoreValid(Id.PresetL9Extreme, ValidCustomSettings) && pcx.isScoreValid(Id.PresetL9Extreme, ValidCustomSettings))
			{
				valid3dm11X = true;
				float g = 0.7777778f;
				float p = 0.22222222f;
				overallX = (int)((g + p) / (g / graphicsX + p / physicsX));
			}

			Score gt1u = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L9GT1U);
			Score gt2u = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L9GT2U);
			Score pcu = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L9PTU);
			graphicsU = (int)(460f / (1f / gt1u.Value + 1f / gt2u.Value));
			physicsU = (int)(315f * pcu.Value);
			if (gt1u.isScoreValid(Id.PresetL9Unlimited, ValidCustomSettings) && gt2u.isScoreValid(Id.PresetL9Unlimited, ValidCustomSettings) && pcu.isScoreValid(Id.PresetL9Unlimited, ValidCustomSettings))
			{
				valid3dm11U = true;
				float g = 0.7777778f;
				float p = 0.22222222f;
				overallU = (int)((g + p) / (g / graphicsU + p / physicsU));
			}

			// CG
			Score cgt1 = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L10GT1);
			Score cgt2 = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L10GT2);
			Score pcc = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L10PT);
			graphicsCG = (int)(460f / (1f / cgt1.Value + 1f / cgt2.Value));
			physicsCG = (int)(315f * pcc.Value);
			if (cgt1.isScoreValid(Id.PresetL10, ValidCustomSettings) && cgt2.isScoreValid(Id.PresetL10, ValidCustomSettings) && pcc.isScoreValid(Id.PresetL10, ValidCustomSettings))
			{
				validcg = true;
				float g = 0.7777778f;
				float p = 0.22222222f;
				overallCG = (int)((g + p) / (g / graphicsCG + p / physicsCG));
			}

			// FSP
			Score ft1p = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L11GT1P);
			Score ft2p = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L11GT2P);
			Score fpcp = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L11PTP);
			Score fccp = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L11CTP);
			graphicsFSP = (int)(460f / (1f / ft1p.Value + 1f / ft2p.Value));
			physicsFSP = (int)(315f * fpcp.Value);
			// This group adds a combined part worth 215 times its value (for example, 30 gives
			// 6450), and that part counts toward both validity and the overall score.
			combinedFSP = (int)(215f * fccp.Value);
			if (ft1p.isScoreValid(Id.PresetL11Performance, ValidCustomSettings) && ft2p.isScoreValid(Id.PresetL11Performance, ValidCustomSettings) && fpcp.isScoreValid(Id.PresetL11Performance, ValidCustomSettings) && fccp.isScoreValid(Id.PresetL11Performance, ValidCustomSettings))
			{
				validfsp = true;
				float g = 0.75f;
				float p = 0.15f;
				float c = 0.1f;
				// This is a three-part weighted harmonic mean: graphics 11040, physics 6300 and
				// combined 6450 give 1 / (0.75/11040 + 0.15/6300 + 0.1/6450) ≈ 9324.2, which is
				// truncated to 9324.
				overallFSP = (int)((g + p + c) / (g / graphicsFSP + p / physicsFSP + c / combinedFSP));
			}

			// FSX
			Score ft1x = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L11GT1X);
			Score ft2x = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L11GT2X);
			Score fpcx = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L11PTX);
			Score fccx = ResultXmlUtil.ExtractTestPartResult(m_xml, Id.L11CTX);
			graphicsFSX = (int)(460f / (1f / ft1x.Value + 1f / ft2x.Value));
			physicsFSX = (int)(315f * fpcx.Value);
			combinedFSX = (int)(215f * fccx.Value);
			if (ft1x.isScoreValid(Id.PresetL11Extreme, ValidCustomSettings) && ft2x.isScoreValid(Id.PresetL11Extreme, ValidCustomSettings) && fpcx.isScoreValid(Id.PresetL11Extreme, ValidCustomSettings) && fccx.isScoreValid(Id.PresetL11Extreme, ValidCustomSettings))
			{
				validfsx = true;
				float g = 0.75f;
				float p = 0.15f;
				float c = 0.1f;
				overallFSX = (int)((g + p + c) / (g / graphicsFSX + p / physicsFSX + c / combinedFSX));
			}

			// Every result gets the status OK, including overall scores left empty because a part
			// was invalid.
			string dummystatus = "OK";
			// Invariant formatting keeps the numbers in the form that ResultXmlUtil parses back
			// with invariant rules.
			NumberFormatInfo nf = NumberFormatInfo.InvariantInfo;

			XmlElement results = m_xml.CreateElement("results");

			AppendResult(results, Id.IceStormOverallScoreP, valid3dm11P ? overallP.ToString(nf) : "", dummystatus);
			AppendResult(results, Id.IceStormGraphicsScoreP, graphicsP.ToString(nf), dummystatus);
			AppendResult(results, Id.IceStormPhysicsScoreP, physicsP.ToString(nf), dummystatus);

			AppendResult(results, Id.IceStormOverallScoreX, valid3dm11X ? overallX.ToString(nf) : "", dummystatus);
			AppendResult(results, Id.IceStormGraphicsScoreX, graphicsX.ToString(nf), dummystatus);
			AppendResult(results, Id.IceStormPhysicsScoreX, physicsX.ToString(nf), dummystatus);

			AppendResult(results, Id.IceStormOverallScoreU, valid3dm11U ? overallU.ToString(nf) : "", dummystatus);
			AppendResult(results, Id.IceStormGraphicsScoreU, graphicsU.ToString(nf), dummystatus);
			AppendResult(results, Id.IceStormPhysicsScoreU, physicsU.ToString(nf), dummystatus);

			AppendResult(results, Id.CloudGateOverallScore, validcg ? overallCG.ToString(nf) : "", dummystatus);
			AppendResult(results, Id.CloudGateGraphicsScore, graphicsCG.ToString(nf), dummystatus);
			AppendResult(results, Id.CloudGatePhysicsScore, physicsCG.ToString(nf), dummystatus);

			AppendResult(results, Id.FireStrikeOverallScoreP, validfsp ? overallFSP.ToString(nf) : "", dummystatus);
			AppendResult(results, Id.FireStrikeGraphicsScoreP, graphicsFSP.ToString(nf), dummystatus);
			AppendResult(results, Id.FireStrikePhysicsScoreP, physicsFSP.ToString(nf), dummystatus);
			AppendResult(results, Id.FireStrikeCombinedScoreP, combinedFSP.ToString(nf), dummystatus);

			AppendResult(results, Id.FireStrikeOverallScoreX, validfsx ? overallFSX.ToString(nf) : "", dummystatus);
			AppendResult(results, Id.FireStrikeGraphicsScoreX, graphicsFSX.ToString(nf), dummystatus);
			AppendResult(results, Id.FireStrikePhysicsScoreX, physicsFSX.ToString(nf), dummystatus);
			AppendResult(results, Id.FireStrikeCombinedScoreX, combinedFSX.ToString(nf), dummystatus);

			// Needs a root named benchmark; if there is none, SelectSingleNode returns null and
			// AppendChild then throws.
			XmlNode root = m_xml.SelectSingleNode("/benchmark");
			root.AppendChild(results);
		}

		private void AddApplicationInfo()
		{
			// The document is round-tripped through a string because the builder takes an
			// XElement; the builder's output then replaces m_xml's content through LoadXml.
			IApplicationInfoBuilder builder = BenchmarkUtilityFactory.Instance.CreateApplicationInfoBuilder();
			StringWriter stringWriter = new StringWriter();
			m_xml.WriteTo(new XmlTextWriter(stringWriter));

			builder.SetBenchmarkXml(XElement.Parse(stringWriter.ToString()));
			builder.AddSystemInfo(SystemInfoHolder.SystemInfo);
			// The finish time is the local clock at the moment scores are calculated; each listed
			// file is registered under the binary path.
			builder.AddTimeInfo(ApplicationInfoName.BenchmarkFinishTime, DateTime.Now);
			builder.AddFile("3DMark.exe", VersionNumbers.Instance.BinaryPath);
			builder.AddFile("3DMarkCmd.exe", VersionNumbers.Instance.BinaryPath);
			builder.AddFile("EvaDotNet.DirectX.dll", VersionNumbers.Instance.BinaryPath);
			builder.AddFile("EvaDotNet.dll", VersionNumbers.Instance.BinaryPath);
			builder.AddFile("3DMarkICFWorkload.exe", VersionNumbers.Instance.BinaryPath);
			m_xml.LoadXml(builder.GetBenchmarkXml().ToString());
		}

		public string ResultXmlAsString()
		{
			StringWriter sw = new StringWriter();
			m_xml.Save(sw);
			// Prepends the U+FEFF byte order mark character to the serialized text; Save, by
			// contrast, writes straight to a file.
			return '\uFEFF' + sw.ToString();
		}

		public void Save(string filename)
		{
			m_xml.Save(filename);
		}
	}
}

/*
 * Static XPath helpers that read text or numbers from XML and return "" or 0 instead of throwing
 * when a node is missing or its text does not parse. ExtractDouble builds on ExtractString, and
 * the int and scientific-notation readers build on ExtractDouble.
 */
using System;
using System.Globalization;
using System.Xml;

namespace UICore.Code.Monitoring
{
	public class XmlUtils
	{
		public static string ExtractString(XmlNode node, string path)
		{
			XmlNode n = node.SelectSingleNode(path);
			if (n == null)
			{
				return "";
			}

			return n.InnerText.Trim();
		}

		/// <summary>
		/// Parses with the invariant culture, so "12.345" becomes 12.3 when round is set, and text
		/// that will not parse becomes 0. Only positive values are rounded; zero and negative
		/// values come back as parsed.
		/// </summary>
		public static double ExtractDouble(XmlNode node, string path, bool round)
		{
			double res = 0;

			string value = ExtractString(node, path);
			if (value.Length > 0)
			{
				try
				{
					res = Double.Parse(value, CultureInfo.InvariantCulture);
				}

				catch (FormatException)
				{
				}
			}

			if (res > 0)
			{
				if (round)
				{
					return Math.Round(res, 1);
				}
			}
			return res;
		}

		public static int ExtractInt(XmlNode node, string path)
		{
			// The cast truncates toward zero, so "7.9" becomes 7.
			return (int)ExtractDouble(node, path, false);
		}

		/// <summary>
		/// Uses the node's text as the mantissa and its base and exp attributes as the power: text
		/// "1.5", base "10", exp "3" gives 1500. An attribute that fails TryParse counts as 0, and
		/// 0 is returned when the node or either attribute is missing.
		/// </summary>
		public static double ExtractDoubleFromScientificNotation(XmlNode node, string path)
		{
			XmlNode n = node.SelectSingleNode(path);
			if (n != null && n.Attributes["exp"] != null && n.Attributes["base"] != null)
			{
				double exp;
				Double.TryParse(n.Attributes["exp"].Value, out exp);
				double @base;
				Double.TryParse(n.Attributes["base"].Value, out @base);
				double mantissa;

				mantissa = ExtractDouble(node, path, false);

				return (mantissa * Math.Pow(@base, exp));
			}
			return 0;
		}
	}
}

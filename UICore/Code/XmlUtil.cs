/*
 * Keeps name/value entries under a parent XmlElement. Every typed SetSetting overload turns its
 * value into text and ends in SetNameValue. SetNameValue uses FindNamed to find an entry that is
 * already there, and otherwise builds a new one. GetNameValueNode reads entries back through the
 * same lookup.
 */
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace UICore.Code
{
    /// <summary>
    /// Writes the name/value entries of definition XML: settings as
    /// &lt;setting&gt;&lt;name/&gt;&lt;value/&gt;&lt;/setting&gt; and info entries alike. Setting a name
    /// again replaces its value; numbers use the invariant culture.
    /// </summary>
    public static class XmlUtil
    {
        public static void SetInfo(XmlElement parent, string name, string value)
        {
            SetNameValue(parent, "info", name, value);
        }

        /// <summary>
        /// The value of the child element of that name, or null when there is none.
        /// </summary>
        public static string GetNameValueNode(XmlElement parent, string childElementName, string name)
        {
            XmlElement child = FindNamed(parent, childElementName, name);
            // A matched entry is expected to have a value child. Without one the indexer gives
            // null and reading InnerText throws.
            return child == null ? null : child["value"].InnerText;
        }

        public static XmlElement AppendChild(XmlElement parent, string elementName)
        {
            // The element is created by the parent's own document, because a node made by another
            // XmlDocument cannot be appended here.
            return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(elementName));
        }

        public static void SetSetting(XmlElement parent, string name, string value)
        {
            SetNameValue(parent, "setting", name, value);
        }

        public static void SetSetting(XmlElement parent, string name, float value)
        {
            // The invariant culture keeps the decimal point, so 1.5f is written as "1.5" even
            // where the local culture would write "1,5".
            SetSetting(parent, name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetSetting(XmlElement parent, string name, double value)
        {
            SetSetting(parent, name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetSetting(XmlElement parent, string name, int value)
        {
            SetSetting(parent, name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetSetting(XmlElement parent, string name, bool value)
        {
            // XmlConvert writes lowercase "true" or "false", not the "True" that bool.ToString
            // gives.
            SetSetting(parent, name, XmlConvert.ToString(value));
        }

        public static void SetSetting(XmlElement parent, ISetting setting)
        {
            SetSetting(parent, setting.Name(), setting.TextValue());
        }

        public static XElement convertToLinqXml(XmlDocument document)
        {
            // Only the root element's markup is reparsed, so the declaration and any nodes outside
            // the root are dropped. Later changes to the document do not reach the returned
            // element.
            return XElement.Parse(document.DocumentElement.OuterXml);
        }

        private static XmlElement FindNamed(XmlElement parent, string elementName, string name)
        {
            // Only direct children are searched. When names repeat, the first match in document
            // order is the one that is read or overwritten.
            return parent.ChildNodes.OfType<XmlElement>()
                .FirstOrDefault(e => e.Name == elementName && e["name"] != null && e["name"].InnerText == name);
        }

        private static void SetNameValue(XmlElement parent, string elementName, string name, string value)
        {
            XmlElement entry = FindNamed(parent, elementName, name);
            if (entry == null)
            {
                entry = AppendChild(parent, elementName);
                AppendChild(entry, "name").InnerText = name;
                AppendChild(entry, "value");
            }
            // This runs for both new and existing entries. A new entry gets an empty value element
            // first, which is filled here.
            entry["value"].InnerText = value;
        }
    }
}

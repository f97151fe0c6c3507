/*
 * Builds support and store URLs by appending a topic, an optional detail code and the current
 * locale query attribute to fixed base strings, then opens them through the shell. The
 * GetSupportUri overloads only build the Uri, and each OpenSupportUri overload passes the matching
 * build into OpenUri.
 */
using Minotec.BenchmarkUtility;
using System;
using System.Diagnostics;

namespace UICore.Code
{
    public class UriUtility
    {
        static readonly string BaseUpgradeUri = "http://www.benchmark-vendor.example/store/product";

        static readonly string BaseHelpUri = "http://www.benchmark-vendor.example/support/product/";

        public static Uri GetSupportUri(Error error)
        {
            Uri supportUri = error.SupportUri;
            if (supportUri == null)
            {
                // Used only when the error has no URL of its own. For topic T and message code C,
                // this produces BaseHelpUri + "T/C?" + the locale attribute.
                return new Uri(BaseHelpUri + error.TopicString + "/" + error.MessageCodeString + "?" + LocaleHolder.Instance.CurrentLocaleUriAttribute);
            }
            return supportUri;
        }

        public static Uri GetSupportUri(HelpTopic helpTopic)
        {
            // Uses the enum member's name as the path segment, so renaming a HelpTopic member
            // changes the resulting URL.
            string topicString = Enum.GetName(typeof(HelpTopic), helpTopic);
            return new Uri(BaseHelpUri + topicString + "?" + LocaleHolder.Instance.CurrentLocaleUriAttribute);
        }

        public static Uri GetSupportUri(HelpTopic helpTopic, String detailCode)
        {
            string topicString = Enum.GetName(typeof(HelpTopic), helpTopic);
            return new Uri(BaseHelpUri + topicString + "/" + detailCode + "?" + LocaleHolder.Instance.CurrentLocaleUriAttribute);
        }

        /// <summary>
        /// Opens a web browser and navigates to the support page for the error object.
        /// </summary>
        /// <param name="error">The error object.</param>
        public static void OpenSupportUri(Error error)
        {
            OpenUri(GetSupportUri(error));
        }

        public static void OpenUpgradeUri()
        {
            // The store URL gets only the locale query, with no topic or code path.
            Uri supportUri = new Uri(BaseUpgradeUri + "?" + LocaleHolder.Instance.CurrentLocaleUriAttribute);
            OpenUri(supportUri);
        }

        public static void OpenSupportUri(HelpTopic helpTopic)
        {
            OpenUri(GetSupportUri(helpTopic));
        }

        public static void OpenSupportUri(HelpTopic helpTopic, String detailCode)
        {
            OpenUri(GetSupportUri(helpTopic, detailCode));
        }

        public static void OpenUri(Uri uri)
        {
            using (Process p = new Process())
            {
                // Shell execute lets the operating system open the URL with its default handler,
                // usually the browser, rather than treating it as an executable path.
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.FileName = uri.ToString();
                // Disposing the Process object afterwards only releases this handle; it does not
                // close the opened browser.
                p.Start();
            }
        }
    }
}

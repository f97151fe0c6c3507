/*
 * Keeps a process-wide current culture, starting as en-US, and a fixed table of four supported
 * locale names. The lookups build new CultureInfo objects from those names on each call; the
 * dictionary's label values are not read by this class.
 */
using System.Globalization;
using System.Collections.Generic;

namespace UICore.Code
{
    public class LocaleHolder
    {
        private LocaleHolder()
        {
        }

        public static LocaleHolder Instance
        {
            get
            {
                return instance;
            }
        }

        public static CultureInfo GetCultureInfoByInstallShieldLanguageId(int installerLangId)
        {
            if (installerLangId >= 0)
            {
                foreach (string localeName in m_supportedLocales.Keys)
                {
                    CultureInfo tmpCulture = new CultureInfo(localeName);
                    // Matches either the full LCID or its low byte: 7 finds de-DE (0x0407), 0x0404
                    // finds zh-TW; an id matching several entries returns the first one
                    // enumerated.
                    if (tmpCulture.LCID == installerLangId || (tmpCulture.LCID & 0xFF) == installerLangId)
                        return tmpCulture;

                }
            }
            // Negative ids and ids with no matching entry both give null.
            return null;
        }
        
        // You may not pass "neutral" codes like "de" or "en"
        public static CultureInfo GetCultureInfoIfSupportedLocale(string locale)
        {
            // The default dictionary comparer is case-sensitive, so "en-us" gives null; a null
            // locale throws.
            if (m_supportedLocales.ContainsKey(locale))
            {
                return new CultureInfo(locale);
            }
            else
            {
                return null;
            }
        }

        public CultureInfo CurrentLocale
        {
            get
            {
                return currentLocale;
            }

            set
            {
                // Any culture is accepted, including unsupported ones; a null value makes the name
                // properties below throw.
                currentLocale = value;
            }
        }

        public string CurrentLocaleName
        {
            get
            {
                return currentLocale.Name;
            }
        }

        public string CurrentLocaleNameInStandardFormat
        {
            get
            {
                // For example "en-US" becomes "en_US".
                return currentLocale.Name.Replace('-', '_');
            }
        }

        public IList<string> SupportedLocaleNames
        {
            get
            {
                // Returns a copy, so callers cannot change the supported table.
                return new List<string>(m_supportedLocales.Keys);
            }
        }

        public List<CultureInfo> GetSupportedLocales()
        {
            List<CultureInfo> list = new List<CultureInfo>();
            foreach (string localeName in m_supportedLocales.Keys)
            {
                list.Add(new CultureInfo(localeName));
            }

            return list;
        }

        public string CurrentLocaleUriAttribute
        {
            get
            {
                // For example a current culture of de-DE gives "locale=de_DE".
                return "locale=" + CurrentLocaleNameInStandardFormat;
            }
        }


        private static readonly LocaleHolder instance = new LocaleHolder();
        private static readonly Dictionary<string, string> m_supportedLocales =
            new Dictionary<string, string>() { { "en-US", "English" }, { "zh-TW", "Traditional Chinese 漢語" }, { "zh-CN", "Simplified Chinese 汉语" }, { "de-DE", "German — Deutsch" } };

        private CultureInfo currentLocale = new CultureInfo("en-US");
    }
}

/*
 * Manages the UI language and looks up localized strings from code. At startup, Init picks the
 * locale from the user settings, or from an installer registry value, and defaults to en-US.
 * SetApplicationLocale swaps that locale's XAML resource dictionary into the application's merged
 * dictionaries. It then commits the locale to LocaleHolder.Instance.CurrentLocale and the thread
 * cultures, and saves it to the settings. String lookups read the per-locale dictionary files
 * directly and fall back to en-US, then to an empty string.
 */
using Minotec.BenchmarkUtility;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using Gui.Properties;
using UICore.Code;
using Microsoft.Win32;

namespace Gui
{
    /// <summary>
    /// Helper class for using localized texts from code (not XAML)
    /// </summary>
    public class LocaleSetting
    {
        /// <summary>
        /// Eager singleton; the private constructor keeps GetInstance the only way to reach it.
        /// </summary>
        private static readonly LocaleSetting instance = new LocaleSetting();
        /// <summary>
        /// While false, SetApplicationLocale skips a request for the locale LocaleHolder already
        /// reports and returns false. Once it is set, every call reloads, even for the same locale.
        /// </summary>
        private static bool dictionaryInitialized = false;
        private static readonly CultureInfo fallbackLocale = new CultureInfo("en-US");

        private LocaleSetting()
        { }

        public void Init()
        {
            var cultureInfo = ReadLocaleSetting();
            // The result is null when the saved name is not a supported locale or the registry
            // lookup yields nothing.
            if (cultureInfo == null)
            {
                cultureInfo = new CultureInfo("en-US");
            }
            SetApplicationLocale(cultureInfo);
        }

        public static LocaleSetting GetInstance()
        {
            return instance;
        }

        public static string GetLocalizedString(string key)
        {
            return instance.GetLocalizedString(LocaleHolder.Instance.CurrentLocale, key);
        }

        private string GetLocalizedString(CultureInfo locale, string key)
        {
            // The dictionary file is loaded again on every lookup; there is no cache. A null
            // dictionary from a failed load is treated as a missing key.
            var dict = LoadResourceDictionary(locale);

            var result = GetLocalizedString(dict, key);

            // Check fallback locale
            if (result == null && (locale.Name != fallbackLocale.Name))
                result = GetLocalizedString(fallbackLocale, key);

            // Example: if a key is missing in de-DE, the recursive call looks in en-US. If it is
            // missing there too, that call skips its own fallback because its locale equals the
            // fallback and returns "". The non-null "" is then returned here unchanged.
            return result ?? "";    // Keep this last as it will stop fallback chaining
        }

        private static string GetLocalizedString(ResourceDictionary dict, string key)
        {
            // A key whose value is not a string counts as missing, so the caller falls back.
            if (dict != null && dict.Contains(key))
            {
                var result = dict[key] as string;
                if (result != null)
                    return result;
            }
            return null;
        }

        public string GetLocalizedLocaleDisplayName(CultureInfo locale)
        {
            var uiLocale = LocaleHolder.Instance.CurrentLocale;
            var key = "locale.displayName." + locale.Name;

            var localeName = GetLocalizedString(uiLocale, key);

            // Example: with the UI in en-US and fi-FI passed in, the result is the English name, "
            // — ", and the name from the fi-FI dictionary.
            if (uiLocale.Name == "en-US" && locale.Name != "en-US")
            {
                // Append the name as written in the locale itself
                var localeNameEn = GetLocalizedString(locale, key);
                return localeName + " — " + localeNameEn;
            }

            // A locale shown in its own UI language gets its name alone.
            if (locale.Name == uiLocale.Name)
                return localeName;

            // Example: with the UI in fi-FI and de-DE passed in, the result is the Finnish name, "
            // — ", and the en-US name.
            var localeNameEn2 = GetLocalizedString(new CultureInfo("en-US"), key);
            return localeName + " — " + localeNameEn2;
        }


        /// <summary>
        /// Reads the Installer software's selected locale from 3DMark's registry. Only checks CurrentUser and LocalMachine.
        /// </summary>
        /// <returns>The locale matching the installer's selected language</returns>
        private CultureInfo TryReadInstallerSettingFromRegistry()
        {
            // Both the plain path and the Wow6432Node path are tried.
            var subKeyPaths = new List<string>
            {
                @"SOFTWARE\Minotec\3DMark 11\InstallationInfo",
                @"SOFTWARE\Wow6432Node\Minotec\3DMark 11\InstallationInfo"
            };

            RegistryKey subKey = null;

            // The lookup order is path one in CurrentUser, then LocalMachine, then path two in the
            // same order. Once a key opens, the remaining iterations do nothing.
            foreach (var subKeyPath in subKeyPaths)
            {
                if (subKey == null)
                {
                    try
                    {
                        subKey = Registry.CurrentUser.OpenSubKey(subKeyPath);
                    }
                    catch (Exception)
                    { }
                }

                if (subKey == null)
                {
                    try
                    {
                        subKey = Registry.LocalMachine.OpenSubKey(subKeyPath);
                    }
                    catch (Exception)
                    { }
                }
            }

            // This stays -1 if no key opened or the read threw. A missing value reads as null,
            // which Convert.ToInt32 turns into 0, not -1.
            int installShieldLanguageId = -1;
            if (subKey != null)
            {
                try
                {
                    installShieldLanguageId = Convert.ToInt32(subKey.GetValue("SelectedLanguageID"));
                }
                catch (Exception)
                { }
                subKey.Close();
            }

            var ci = LocaleHolder.GetCultureInfoByInstallShieldLanguageId(installShieldLanguageId);
            return ci;
        }

        /// <summary>
        /// Reads the preferred locale from settings.
        /// </summary>
        private CultureInfo ReadLocaleSetting()
        {
            string selectedLocale = null;
            try
            {
                selectedLocale = Properties.Settings.Default.App_SelectedLocale;
            }
            catch (ConfigurationErrorsException e)
            {
                // The file name is on the exception itself or on its inner
                // ConfigurationErrorsException. After deleting the file, the exception is still
                // rethrown, so this startup fails.
                var configFilePath = e.Filename ??
                                    ((ConfigurationErrorsException)e.InnerException).Filename;

                // A broken config file is removed so that it can be recreated.
                File.Delete(configFilePath);

                throw e;
            }

            // "FROM_INSTALLER" is a stored marker meaning the language comes from the registry.
            // Any other value is checked against the supported locales.
            if (selectedLocale == "FROM_INSTALLER")
                return TryReadInstallerSettingFromRegistry();


            var cultureInfo = LocaleHolder.GetCultureInfoIfSupportedLocale(selectedLocale);
            return cultureInfo;
        }

        private Uri GetResourceDictionaryUri(CultureInfo cultureInfo)
        {
            // Example: fi-FI gives the relative URI "Styles/ResourceDictionary_fi-FI.xaml".
            return new Uri("Styles/ResourceDictionary_" + cultureInfo.Name + ".xaml", UriKind.Relative);
        }

        public ResourceDictionary LoadResourceDictionary(CultureInfo locale)
        {
            try
            {
                // Setting Source loads the file immediately, so a missing or broken file throws
                // here and the method returns null.
                return new ResourceDictionary()
                {
                    Source = GetResourceDictionaryUri(locale)
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool SetApplicationLocale(CultureInfo cultureInfo)
        {
            var oldLocale = LocaleHolder.Instance.CurrentLocale;

            // A dictionary that fails to load returns false with the current locale left
            // unchanged. dictionaryInitialized is still set, though.
            if (!dictionaryInitialized && oldLocale != null && cultureInfo.Name == oldLocale.Name)
                return false;

            dictionaryInitialized = true;
            try
            {
                var newDictionary = LoadResourceDictionary(cultureInfo);
                if (newDictionary == null)
                {
                    return false;
                }

                // The merged dictionary of every supported non-English locale is removed, so the
                // previously chosen language does not stay merged alongside the new one.
                foreach (var localeName in LocaleHolder.Instance.SupportedLocaleNames)
                {
                    if (localeName == fallbackLocale.Name)
                        continue;

                    var locale = new CultureInfo(localeName);
                    foreach (var resourceDictionary in Application.Current.Resources.MergedDictionaries)
                    {
                        if (resourceDictionary.Source == GetResourceDictionaryUri(locale))
                        {
                            Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                            // Stopping the inner loop after a removal avoids continuing to
                            // enumerate a collection that has just changed, which would throw.
                            break;
                        }
                    }
                }

                if (cultureInfo.Name != fallbackLocale.Name)
                    // No need to load all the locales to memory when defaulting to English.
                    Application.Current.Resources.MergedDictionaries.Add(newDictionary);
            }
            catch (Exception e)
            {
                // Any failure is reported through the error handler. The locale is not committed,
                // and the settings are not saved.
                SimpleErrorHandler.Instance.Handle(new GeneralError(this, MessageCodeEnum.Undefined, "Error loading localization information", e));
                return false;
            }

            // The locale is committed only after the dictionary swap has succeeded. The culture
            // change applies to the calling thread only.
            LocaleHolder.Instance.CurrentLocale = cultureInfo;
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;

            // Saving the concrete name replaces "FROM_INSTALLER", so after a successful change the
            // next Init reads this name instead of the registry.
            Properties.Settings.Default.App_SelectedLocale = cultureInfo.Name;
            Properties.Settings.Default.Save();

            return true;
        }
    }
}

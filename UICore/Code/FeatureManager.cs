using System;
using Microsoft.Win32;

namespace UICore.Code
{
    /// <summary>
    /// Holds the licence key and the edition it gives. KeyValidator decides the edition; no key
    /// means Basic. The key is stored for the current user, where the command-line program and
    /// the GUI both read it.
    /// </summary>
    public class FeatureManager
    {
        private const string KeyPath = @"SOFTWARE\Minotec\3DMark";
        private const string KeyValueName = "LicenseKey";

        private static FeatureManager instance;

        private KeyValidationResult m_Activation = new KeyValidationResult();
        private EditionEnum? m_ForcedEdition;

        public static FeatureManager getInstance()
        {
            if (instance == null)
            {
                instance = new FeatureManager();
            }
            return instance;
        }

        public LicenseKey LicenseKey
        {
            get { return m_Activation.LicenseKey; }
        }

        public string LicenseKeyString
        {
            get { return LicenseKey == null ? "" : LicenseKey.GetKeyString(); }
        }

        /// <summary>
        /// Validates the stored key, online as at activation; a key that is missing or no longer
        /// reads as a key gives Basic.
        /// </summary>
        public void CheckStoredKey()
        {
            m_Activation = new KeyValidationResult();
            string key = ReadStoredKey();
            if (key == null)
            {
                return;
            }
            try
            {
                m_Activation = new KeyValidator().ValidateKey(key, true);
            }
            catch (ArgumentException)
            {
                m_Activation = new KeyValidationResult();
            }
        }

        /// <summary>
        /// Activates the key without asking the user anything and stores it when it gives more
        /// than Basic. As at every start, a Professional key still needs the licence server. A
        /// text that is no key throws LicenseKey.ValueOf's exception.
        /// </summary>
        public void ActivateOffline(string key)
        {
            SetKeyActivationResult(new KeyValidator().ValidateKey(key, true));
        }

        public KeyValidationResult ActivateKeyButDontSave(string key)
        {
            return new KeyValidator().ValidateKey(key, true);
        }

        /// <summary>
        /// Takes the key's activation and stores the key when it gives more than Basic. A new key
        /// ends an edition forced under the former one.
        /// </summary>
        public void SetKeyActivationResult(KeyValidationResult result)
        {
            m_Activation = result;
            m_ForcedEdition = null;
            if (result.IsOk && IsLicenseUpgraded)
            {
                using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(KeyPath))
                {
                    registryKey.SetValue(KeyValueName, result.LicenseKey.GetKeyString());
                }
            }
        }

        public void UnregisterLicenseKey()
        {
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(KeyPath, true))
            {
                if (registryKey != null)
                {
                    registryKey.DeleteValue(KeyValueName, false);
                }
            }
            m_Activation = new KeyValidationResult();
            m_ForcedEdition = null;
        }

        public EditionEnum GetEdition()
        {
            if (m_ForcedEdition.HasValue)
            {
                return m_ForcedEdition.Value;
            }
            return m_Activation.IsOk ? m_Activation.Edition : EditionEnum.Basic;
        }

        public int GetEditionInt()
        {
            return (int)GetEdition();
        }

        /// <summary>
        /// The edition's name as the definition's edition setting spells it.
        /// </summary>
        public string GetEditionNameLowerCase()
        {
            switch (GetEdition())
            {
                case EditionEnum.Advanced: return "advanced";
                case EditionEnum.Professional: return Id.Professional;
                case EditionEnum.Developer: return "developer";
                default: return "basic";
            }
        }

        public bool IsLicenseUpgraded
        {
            get
            {
                EditionEnum edition = GetEdition();
                return edition == EditionEnum.Advanced || edition == EditionEnum.Professional || edition == EditionEnum.Developer;
            }
        }

        public bool IsCommandLineUsageGranted
        {
            get
            {
                EditionEnum edition = GetEdition();
                return edition == EditionEnum.Professional || edition == EditionEnum.Developer;
            }
        }

        public bool IsEditionBasic
        {
            get { return GetEdition() == EditionEnum.Basic; }
        }

        public bool IsEditionForced
        {
            get { return m_ForcedEdition.HasValue; }
        }

        /// <summary>
        /// Lets a Developer key try the program as another edition; any other key keeps its own.
        /// </summary>
        public void ForceEdition(EditionEnum edition)
        {
            if (m_Activation.IsOk && m_Activation.Edition == EditionEnum.Developer)
            {
                m_ForcedEdition = edition;
            }
        }

        private static string ReadStoredKey()
        {
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                return registryKey == null ? null : registryKey.GetValue(KeyValueName) as string;
            }
        }
    }
}

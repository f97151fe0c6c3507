/*
 * Immutable result of one license-key check: the parsed key, an edition, a watermark text and a
 * status. The constructors cover a full result, a copy of an earlier result with a new edition and
 * status, an empty result, and a key-only result. The boolean accessors each compare the status
 * with one enum member, so at most one of them is true.
 */
namespace UICore.Code
{
    public sealed class KeyValidationResult
    {

        private readonly LicenseKey key;
        private readonly EditionEnum edition;
        private readonly string watermark;
        private readonly KeyValidationStatus keyValidationStatus;

        // current versions
        public KeyValidationResult(LicenseKey key, EditionEnum edition, string watermark, KeyValidationStatus keyValidationStatus)
        {
            this.key = key;
            this.watermark = watermark;
            this.edition = edition;
            this.keyValidationStatus = keyValidationStatus;
        }

        // old versions
        public KeyValidationResult(KeyValidationResult offlineResult, EditionEnum edition, KeyValidationStatus keyValidationStatus)
        {
            // Key and watermark come from the earlier result, so only edition and status change; a
            // null offlineResult makes this line throw.
            this.key = offlineResult.key;
            this.watermark = offlineResult.watermark;
            this.edition = edition;
            this.keyValidationStatus = keyValidationStatus;
        }

        // no valid license key
        public KeyValidationResult()
        {
            // A null key, the Basic edition and status NotDone together mark that no check has
            // taken place.
            this.key = null;
            this.edition = EditionEnum.Basic;
            this.watermark = "";
            this.keyValidationStatus = KeyValidationStatus.NotDone;
        }

        // 3DM11
        public KeyValidationResult(LicenseKey key, KeyValidationStatus keyValidationStatus)
        {
            // key may be null.
            this.key = key;

            // Edition and watermark are fixed to Basic and the empty string here, so only the key
            // and status vary.
            this.edition = EditionEnum.Basic;
            this.watermark = "";
            this.keyValidationStatus = keyValidationStatus;
        }
        #region Accessors
        public bool IsOk
        {
            get
            {
                // Only the Ok status counts; the product statuses and
                // NoOnlineConnectionButRequired all give false here.
                return keyValidationStatus == KeyValidationStatus.Ok;
            }
        }
        public bool KeyIsFor3DM11
        {
            get
            {
                return keyValidationStatus == KeyValidationStatus.ProductDM11;
            }
        }
        public bool KeyIsFor3DMVantage
        {
            get
            {
                return keyValidationStatus == KeyValidationStatus.ProductDMVantage;
            }
        }

        /// <summary>
        /// True only for that one status; callers wanting a generic failure test must use Status.
        /// </summary>
        public bool IsNoOnlineConnectionButRequired
        {
            get
            {
                return keyValidationStatus == KeyValidationStatus.NoOnlineConnectionButRequired;
            }
        }
        public KeyValidationStatus Status
        {
            get
            {
                return keyValidationStatus;
            }
        }
        public LicenseKey LicenseKey
        {
            get
            {
                return key;
            }
        }
        // May be Basic.
        public EditionEnum Edition
        {
            get
            {
                return edition;
            }
        }

        // May be "".
        public string Watermark
        {
            get
            {
                return watermark;
            }
        }

        #endregion
        #region Classes
        /// <summary>
        /// NotDone is the first member, so it is also the default value of this enum.
        /// </summary>
        public enum KeyValidationStatus
        {
            NotDone,
            Ok,
            Invalid,
            NoOnlineConnectionButRequired,
            ProductDMVantage,
            ProductDM11
        }
        #endregion
    }
}

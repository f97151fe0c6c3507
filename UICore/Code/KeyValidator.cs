/*
 * Checks licence key strings and decides which edition they unlock, first offline and then, if
 * asked, with a server. ValidateKey parses the key, gives two other product codes their own
 * status, and gets an edition from GetEditionOffline. That method looks the key's SHA-512 Base64
 * hash up in two static tables shared by all instances: one of watermark labels and one of
 * disabled keys. When online activation is requested, DoOnlineActivation sends the hash through
 * the messenger built in the constructor. Only a Professional result can change there; it is
 * demoted to Basic if the server cannot be reached or rejects the key.
 */
using System;
using System.Collections.Generic;
using Minotec.BenchmarkUtility;

namespace UICore.Code
{

	class KeyValidator
	{
		/// <summary>
		/// Holds key hashes, in the same SHA-512 Base64 form as GetSha512Base64Hash, that
		/// IsDisabled matches so such keys cannot reach Advanced or Professional.
		/// </summary>
		private static readonly HashSet<string> m_DisabledKeys = new HashSet<string>();

		#region VGA_LOGOS

		/// <summary>
		/// Maps key hashes to a label that is carried in the result as the watermark. Any hash
		/// found here makes the key Developer, even when its label reads NOTUSED or UNUSED, because
		/// GetEditionOffline only checks that the label is non-empty.
		/// </summary>
		private static readonly Dictionary<string, string> m_Watermarks = new Dictionary<string, string>
		{
			  {"WTPcvmlqTfnG+QCwOgTVXj1ZbzkiWQrhjZSsE/Lhj3VKqP1bc4fqmdaYYsAD7tlzxroToaY7kcA8V3iBdINc9w==", "Maker" } // #0
			, {"HwREXRqg9HuvF4IKrwQGeAuqhCU7YK+/X6fDo995eMKPBwHNLnUJQ3ZfFwNFFYXuNJa/gMd0gK9oP+8Tb5M96Q==", "Vendor A" } // #1
			, {"0V5hvWzpOmRjxmprZAXLNVZTCUEakx/sx8Ws6plUr1UYN2BY5Bo3sRXoxQmfug8fkJD4B1C39sH/zpTURlOSaA==", "Vendor B" } // #2
			, {"ZcHgOZF27Bj/NgVCMSuTKi/pLXInRqwFs0UzgDhGwGNaGi1PBJvg5FsP6LYLvZUBZz7StZKh0KovnoAYzrXeZw==", "Vendor C" } // #3
			, {"094EMOpvMz05UA0ZAr7hidmg4hvB11hbIl90biXdwUvuHBxaQk+eiUsymZQY1R0Y/xxWBZsBrmnz9A7Te9AQDw==", "Vendor D" } // #4
			, {"8wC16lqN44E96VActTnHG2UKb5igphAenQp4PPDRuT2FGnOT7rCLech5ZQN/RKfB5kLLxP+8nQlVDMUKlhX6zQ==", "Vendor E" } // #5
			, {"YwJlyR9qY4AliIJ2g4jDYwtnZNuM34e0SS3I3vEckN6/mcoKiZHDvQJNq9G/DNbXzyg6/uaikb5jSsf3d0StRQ==", "Vendor F" } // #6
			, {"gwpvVhmmMLVyWtDAChy9TUCU3Y97A7k1ZRQQ2cbZnwCyxxUsEgPVTdYAMMThRYjZ9s8Lh0BiwQjf6zU0IrRZxg==", "Vendor G" } // #7
			, {"yh7S5LybuF+8Jm3KXa1yfa8npygexYY1VZC78cyoJUt8FeiI5gtOZFQslFSqckpPMfnbeCR35GA7ELcvhkcABQ==", "Vendor H " } // #8
			, {"meKZ80fekSB9MX7m6D8Cx57FOjyMEdIyiM0Xg+aZf8qqy8DGsOcOwI+mH+1RQ++QfBiPXfTSPltd7urHVCVOtw==", "NOTUSED" } // #9
			, {"Jjyhh/w5ahUcQWw9qBQB9IdRxDOu6/5oJN5wf4HJKpxc9R8p81zGrBlJ4ma3a5CYQGikudqLH3ZJrOcxwhiOkw==", "Vendor I" } // #10
			, {"oQcqI/N+Vv1XTYlLOaXQZymqvpvlb7PxoKv11x2Wuuy/bfZ9eWv/WytvYVLsK29BlSoGswefMdzP0CyHfJ2Ntg==", "NOTUSED" } // #11
			, {"iDJZ6I6zq3ATEv+hBvKqMM0Q3NpKnzgli03VgGODkMqIHxia6/auBcCmcT0N766psdUH+Bm0dndAbACDqREwsg==", "NOTUSED" } // #12
			, {"C+YDf6jh8IvQ5tMSnQyn26LZoIzwCkPG6z6Pm57FvveHtOlM4B5Q+dUYaCiQ+9Ss41B1Dl3a/WoePrxOmoTI1Q==", "NOTUSED" } // #13
			, {"WGEUs8CbH45OvJaEF7bYkG6w97hIyhWtVhGkHdv70Lia4e0K9MyfFbU/o5dkgZ+Fazmv5W7tdrjW0FoqSMM1+A==", "NOTUSED" } // #14
			, {"3LZpPQxkaasyH5+xZx/0U9qld0zvMv2fxiaBERTf3Jwc7G3FTU78omNZn699cJSoaA7dqlNumlLgBW9ja6ESgg==", "Vendor J" } // #15
			, {"qP6OotgU9gmXKyo2ARoc1B+L9Yh8Ny1nR24/khFm7IoKwRWIMyvqxlz9lRC8RssKrVpWKjQYS61+TOEFGFOS1A==", "NOTUSED" } // #16
			, {"S5f++io1L01KJrDZ9KH2kzGiMysnTXvZkWhQlojrFMNpgb0poNiadOXdwMTFXJph6dZQvimBeIyTJF4diWV7Lw==", "NOTUSED" } // #17
			, {"lDR9sdu/eHR77ysYOKy6ko3u3AlGoq3TlnsY4jroLh4AM8Szd1BBZ4powB5qEbmb7iNuzXnRqrxzB1Cc2jOMbg==", "Vendor K" } // #18
			, {"32l0EyA02Chm3GV8DYHw/gK5+sNuFLLfTGQPhB6McxdEafj+UXbeWTPXMEajs2adJwe5tEeI+s1qNHWJvbv2Pw==", "Vendor L " } // #19
			, {"jljBhZbVNmBEpXGx7QXskxNe16wVJ/qPQGl+eUMaDcBncOZxP/oLxroe0jF6drpFjCjge1zqKdFGBCXaHFPNbw==", "Vendor M" } // #20
			, {"D3XxO1EA20hHhnJPUHT0RThZ0f4L7TbMOcM+SRVHUwiAXD4my5Ex5CJt7BIIGGklD7oenuUdim96tIibuJY43A==", "NOTUSED" } // #21
			, {"/gFIKuTSHZE7LRYZhR0cFcU4CczfokcDz5cuQSdI+EKEEVuwV+WG1tu6HvZ6xzaqX1YgZDq/FvW58Uab/NEryQ==", "Vendor N" } // #22
			, {"VrflvOXaVaYeiDfEM7FxQVCunCDr2zwz8BxnsnYfwA0rGh1G1ULtJmcAbGJS14F3z+2n6EFm6sJUBAepcJsGeA==", "Maker Autotest" } // #23
			, {"y9FtmlBCsFr5NaKl/Zhj+vfDpW26daqW7rH1n1zAuZbzhXw1ZeSVNZjRWwAGfPE98zQ5bNyhFwKmLCdZHzkP2g==", "Vendor O" } // #24
			, {"bTMQQPoMkxSXPFOqemPH/06pAqRWg5lXZ4q34Y+nZJGMaFQXizM7LYyuG5CWjeYcQqculwvkNqZ79qrLjyWgmQ==", "Vendor P" } // #25
			, {"stkYIDvRd+xT173nl+/KvgcP1ynb8dvX5+dx/POFP1GXEjuFCEDug9a9Kl2auZQlduuVEDuQLXppeG+vMIChgA==", "UNUSED" } // #26
			, {"/3+dnSCD+aEEuB9uwYllcuor6T4Kz/lF5PP6orKL+/KJqIdpkcdjkwM/G8tpzoKSdanSzKOU0WdwNqQ9LKGQ2w==", "Vendor Q" } // #27
			, {"0UT8d8v1h0gjYk6sa2eD0H5wlPmsQezusrs6ZOtvnWM2vjLXRqvHXNwpRmkRi1gZ0f3/btemKoQ3oKdPhfUzoQ==", "Vendor R" } // #28
			, {"DDKJfTEObrmrieWJRMk/nF1sogcMNp74iIQv60k6eCX3zrdn1tAILUCvf6MdPzuR1Jl+9Zn9Oa9sUuvjxQeS8A==", "UNUSED" } // #29
		};
		
		#endregion VGA_LOGOS

		/// <summary>
		/// Created per instance in the constructor and used only by DoOnlineActivation.
		/// </summary>
		private IOnlineMessenger m_OnlineMessenger;

		/// <summary>
		/// Takes the messenger from the shared factory and registers one endpoint for each
		/// ServerChoice; the messenger decides which one a request goes to.
		/// </summary>
		public KeyValidator()
		{
			IBenchmarkUtilityFactory utils = BenchmarkUtilityFactory.Instance;

			m_OnlineMessenger = utils.CreateOnlineMessenger();
			m_OnlineMessenger.SetUrl(ServerChoice.Live, "http://www.results-service.example/messaging/3dm");
			m_OnlineMessenger.SetUrl(ServerChoice.Staging, "http://dev.results-service.example/messaging/3dm");
			m_OnlineMessenger.SetUrl(ServerChoice.Testing, "http://localhost/messaging/3dm");
		}


		/// <summary>
		/// Returns a result carrying the key, edition, watermark and status. For example, a "3DM"
		/// key with type "PICF" is Professional offline. With activateOnline set it stays
		/// Professional only if the server confirms it; if the server cannot be reached it becomes
		/// Basic with NoOnlineConnectionButRequired.
		/// </summary>
		public KeyValidationResult ValidateKey(string rawKey, bool activateOnline)
		{
			LicenseKey key;
			if (rawKey != null && rawKey.Length > 0)
			{
				key = LicenseKey.ValueOf(rawKey);

			}
			else
			{
				// A null or empty string gives Invalid with no key object, so callers must not
				// expect LicenseKey to be set.
				return new KeyValidationResult(null, KeyValidationResult.KeyValidationStatus.Invalid);
			}

			// Keys for these two product codes skip all edition logic and return a null key with
			// their own status.
			if (key.ProductCode == "3D11")
			{
				return new KeyValidationResult(null, KeyValidationResult.KeyValidationStatus.ProductDM11);
			}
			if (key.ProductCode == "3DMVA")
			{
				return new KeyValidationResult(null, KeyValidationResult.KeyValidationStatus.ProductDMVantage);
			}

			EditionEnum edition = GetEditionOffline(key);
			if (edition == EditionEnum.Invalid)
			{
				return new KeyValidationResult(key, KeyValidationResult.KeyValidationStatus.Invalid);
			}

			// The watermark is looked up again here; it is empty unless the hash is in
			// m_Watermarks.
			var offlineResult = new KeyValidationResult(key, edition, GetWatermark(key), KeyValidationResult.KeyValidationStatus.Ok);

			if (offlineResult.Status == KeyValidationResult.KeyValidationStatus.Ok
				&& activateOnline)
			{
				return DoOnlineActivation(offlineResult);
			}
			else
			{
				return offlineResult;
			}
		}


		/// <summary>
		/// Only the key's hash goes to the server, together with the UI version, system-info
		/// version and locale. The returned flag tells whether the server answered, and isValid
		/// tells whether it accepted the key. Developer, Advanced and Basic results come back
		/// unchanged whatever the server says.
		/// </summary>
		private KeyValidationResult DoOnlineActivation(KeyValidationResult offlineResult)
		{
			bool isValid;
			string mailAddress;
			string customerId;
			bool online = m_OnlineMessenger.RequestValidateKey
				( offlineResult.LicenseKey.GetSha512Base64Hash()
				, VersionNumbers.Instance.UiVersion
				, VersionNumbers.Instance.SystemInfoVersion
				, LocaleHolder.Instance.CurrentLocaleNameInStandardFormat
				, out isValid
				, out mailAddress
				, out customerId);

			if (offlineResult.Edition == EditionEnum.Professional)
			{
				if (!online)
				{
					// Can't download Pro-features -> no Pro-features for You
					// and company is not punished if someone's online connection is not working.
					return new KeyValidationResult(offlineResult, EditionEnum.Basic, KeyValidationResult.KeyValidationStatus.NoOnlineConnectionButRequired);
				}
				if (!isValid)
				{
					// The key is kept in the result, but the edition drops to Basic and the status
					// becomes Invalid.
					return new KeyValidationResult(offlineResult, EditionEnum.Basic, KeyValidationResult.KeyValidationStatus.Invalid);
				}
				return new KeyValidationResult(offlineResult, offlineResult.Edition, KeyValidationResult.KeyValidationStatus.Ok);
			}
			else
			{
				return offlineResult;
			}
		}



		/// <summary>
		/// The watermark wins over every other check: a listed key is Developer even if GetIsValid
		/// fails or it is disabled. Otherwise only a valid, non-disabled "3DM" key is upgraded,
		/// with "ICF" giving Advanced and "PICF" giving Professional. Every other case, including a
		/// key that fails GetIsValid, stays Basic.
		/// </summary>
		private static EditionEnum GetEditionOffline(LicenseKey key)
		{
			string watermark = GetWatermark(key);
			EditionEnum edition = EditionEnum.Basic;

			if (watermark.Length > 0)
			{
				edition = EditionEnum.Developer;
			}
			else if (key.GetIsValid() && !IsDisabled(key))
			{
				if (key.ProductCode == "3DM")
				{
					if (key.TypeCode == "ICF")
					{
						edition = EditionEnum.Advanced;
					}

					else if (key.TypeCode == "PICF")
					{
						edition = EditionEnum.Professional;
					}
				}
			}
			return edition;
		}

		private static bool IsDisabled(LicenseKey key)
		{
			return m_DisabledKeys.Contains(key.GetSha512Base64Hash());
		}

		/// <summary>
		/// Returns "" when the key is null or its hash is not in the table.
		/// </summary>
		private static string GetWatermark(LicenseKey key)
		{
			string hash = key != null ? key.GetSha512Base64Hash() : "";
			string result = "";
			bool found = m_Watermarks.TryGetValue(hash, out result);
			if (!found)
			{
				// TryGetValue leaves result null on a miss, so "" is returned explicitly;
				// GetEditionOffline reads Length on this value.
				return "";
			}

			return result;
		}

	}

}

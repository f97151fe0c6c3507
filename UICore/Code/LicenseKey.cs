/*
 * Parses, rebuilds and checks license key strings. ValueOf strips whitespace, upper-cases the
 * input and matches one of three patterns; only the current pattern yields an id, decoded from 14
 * base-29 characters into 8 bytes, and a 6-character provided checksum. The two older patterns
 * keep just the codes, with id 0 and no checksum. Rebuilding encodes the id back to 14 characters,
 * and the checksum is the first 4 bytes of a SHA-512 hash of a secret joined to that text, masked
 * to 29 bits and base-29 encoded.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace UICore.Code
{
    public sealed class LicenseKey
    {
        public static readonly int idByteCount = 8;

        public static readonly int idCharacterCount = 14;

        // 29 bits can hold 3.5 bytes
        public static readonly int checksumBytes = 4;

        /// <summary>
        /// With checksumBits at 29, 2^29 − 1 = 536,870,911 is below 29^6 = 594,823,321, which is
        /// why 6 characters suffice.
        /// </summary>
        public static readonly int checksumBits = 29;
        public static readonly int checksumCharacterCount = 6;


        private static readonly String prefixPartRegex = "[A-Z0-9]{1,5}";
        private static readonly String vantageAlphabet = "1234567890ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// Builds a character class from the base-29 alphabet, so each data group is exactly five
        /// of those characters.
        /// </summary>
        private static readonly String dataPartRegex = "[" + Base29EncodedData.alphabet + "]{5}";
        private static readonly String dataPartRegexOlderDms = "[" + vantageAlphabet + "]{5}";
        private static readonly Regex whiteSpacePattern = new Regex("\\s+");
        /// <summary>
        /// Concatenated into the older patterns, Regex.ToString gives its pattern text ".*", so any
        /// tail after the first five data characters is accepted.
        /// </summary>
        private static readonly Regex anyKeyPattern = new Regex(".*");

        /// <summary>
        /// The four data groups hold 20 characters: 14 for the id and 6 for the checksum.
        /// </summary>
        private static readonly Regex licenseKeyPattern = new Regex("^(" + prefixPartRegex + ")-(" + prefixPartRegex + ")-(" + dataPartRegex + ")-(" + dataPartRegex + ")-(" + dataPartRegex + ")-(" + dataPartRegex + ")$");
        // accept older DM key types
        private static readonly Regex licenseKeyPatternDm11 = new Regex("^(" + prefixPartRegex + ")-(" + prefixPartRegex + ")-(" + dataPartRegexOlderDms + ")(" + anyKeyPattern + ")$");
        private static readonly Regex licenseKeyPatternDmVantage = new Regex("^(" + prefixPartRegex + ")-(" + dataPartRegexOlderDms + ")(" + anyKeyPattern + ")$");

        public static LicenseKey ValueOf(string input)
        {
            // ignore whitespace
            input = whiteSpacePattern.Replace(input, "");

            // to upper case only shan't affect anything since base29 contains only digits and letters
            input = input.ToUpper();

            Match matcher = licenseKeyPattern.Match(input);
            Match matcher11 = licenseKeyPatternDm11.Match(input);
            Match matcherVantage = licenseKeyPatternDmVantage.Match(input);

            // All three matches run on the same normalised input, and the error message reports
            // that normalised form.
            if (!matcher.Success && !matcher11.Success && !matcherVantage.Success)
            {
                throw new ArgumentException("Input does not look like license key: " + input);
            }

            // Branch order decides overlaps: the current pattern wins first, and input matching
            // both older patterns takes the matcherVantage branch.
            if (matcher.Success)
            {
                string dataPart = matcher.Groups[3].Value + matcher.Groups[4].Value + matcher.Groups[5].Value + matcher.Groups[6].Value;

                string dataPartIdPart = dataPart.Substring(0, idCharacterCount);
                string dataPartChecksumPart = dataPart.Substring(idCharacterCount, checksumCharacterCount);

                string productCode = matcher.Groups[1].Value;
                string typeCode = matcher.Groups[2].Value;

                // Decoding into 8 bytes throws ArgumentException when the 14 characters hold a
                // value above 2^64 − 1, since 29^14 exceeds that range.
                Base29EncodedData idEncoded = Base29EncodedData.valueOfEncoded(dataPartIdPart, idByteCount);

                // The bytes are big-endian, so values of 2^63 or more come out as negative ids;
                // for example seven zero bytes followed by 1 give id 1.
                long id = bytesToLong(idEncoded.Data);

                return new LicenseKey((long)id, productCode, typeCode, dataPartChecksumPart);
            }
            else if (matcherVantage.Success)
            {
                var productCode = matcherVantage.Groups[1].Value;
                var typeCode = matcherVantage.Groups[2].Value;
                // Older keys carry no id or checksum, so id 0 and an empty checksum make
                // GetIsValid return true and GetKeyString compute a fresh checksum.
                return new LicenseKey((long) 0L, productCode, typeCode, "");
            }
            else
            {
                // special handling for 3DM11
                String productCode = matcher11.Groups[1].Value;
                String typeCode = matcher11.Groups[2].Value;
                return new LicenseKey((long)0L, productCode, typeCode, "");
            }
        }

        // private constructor in case there's already a checksum.
        private string productCode = "3DM";

        /// <summary>
        /// The initial codes here are always replaced by the constructor's arguments.
        /// </summary>
        private string typeCode = "DEV";
        /// <summary>
        /// The secret prefixes every checksum input, so changing it changes every computed
        /// checksum.
        /// </summary>
        private string checksumSecret = "CHECKSUM_SECRET_PLACEHOLDER";
        private LicenseKey(long id, string productCode, string typeCode, string encodedChecksum)
        {
            // An empty secret makes construction throw ArgumentException.
            if (checksumSecret.Length == 0)
            {
                throw new ArgumentException();
            }

            this.id = id;
            this.productCode = productCode;
            this.typeCode = typeCode;
            this.providedChecksum = encodedChecksum;
        }

        public string GetKeyString()
        {
            string checksum;
            // A parsed key reproduces the checksum it was given, even a wrong one;
            // GetValidKeyString below always recomputes.
            if (providedChecksum.Length == 0)
            {
                checksum = computeChecksum();
            }
            else
            {
                checksum = providedChecksum;
            }

            return getPartWithoutChecksum() + getChecksumPart(checksum);
        }

        public string GetValidKeyString()
        {
            string checksum = computeChecksum();            
            return getPartWithoutChecksum() + getChecksumPart(checksum);
        }


        public String TypeCode { get { return typeCode; } }
        public String ProductCode { get { return productCode; } }
        public long Id { get { return id; } }

    
        private readonly long id;
        private readonly string providedChecksum;

        public bool GetIsValid()
        {
            // Keys without a provided checksum, meaning those from the older patterns, count as
            // valid.
            if (providedChecksum.Length == 0)
            {
                return true;
            }
            else
            {
                return computeChecksum().Equals(providedChecksum);
            }
        }



        private String getChecksumPart(String checksum)
        {
            // The first checksum character completes the last id group (4 id characters plus 1),
            // giving the four 5-character groups that ValueOf parses; the checksum needs at least
            // 6 characters.
            return checksum.Substring(0, 1) + "-" + checksum.Substring(1, 5);
        }

        private String getPartWithoutChecksum()
        {
            // The encoder prepends a zero byte, so the 8 id bytes are read as unsigned and
            // negative ids round-trip through ValueOf.
            Base29EncodedData idEncoded = Base29EncodedData.valueOf(longToBytes(this.Id));
            String idEncodedString = idEncoded.Encoded;
            // Splits the 14 id characters as 5, 5 and 4.
            String idPart = ProductCode + "-" + TypeCode + "-" + idEncodedString.Substring(0, 5) + "-" + idEncodedString.Substring(5, 5) + "-" + idEncodedString.Substring(10, 4);
            return idPart;
        }

        private String computeChecksum()
        {
            // For example the input looks like secret-PRODUCT-TYPE-xxxxx-xxxxx-xxxx, with the
            // dashes included in the hash.
            string input = checksumSecret + "-" + getPartWithoutChecksum();

            byte[] hash = HashStringToBytes(input, checksumBytes);

            // mask off not needed bits, to fit into 4 bytes -> 29 bits (can hold 3.5 bytes)
            int numberOfBitsToMaskOff = checksumBits % 8;

            if (numberOfBitsToMaskOff != 0)
            {
                // 29 % 8 = 5, and 0xFF >> 3 = 0x1F keeps the low five bits of the first byte; 5 +
                // 24 bits = 29.
                hash[0] &= (byte)(0xFF >> (8 - (checksumBits % 8)));
            }

            // 4 bytes encode to 7 characters, since 32 / log2(29) ≈ 6.59 is rounded up.
            Base29EncodedData checksumEncoded = Base29EncodedData.valueOf(hash);

            String checksumEncodedString = checksumEncoded.Encoded;

            if (numberOfBitsToMaskOff != 0)
            {
                //dirty hack for numberOfBitsToMaskOff not being 1 and not being 5: omit first character
                checksumEncodedString = checksumEncodedString.Substring(1);
            }

            return checksumEncodedString;
        }

        private static byte[] longToBytes(long value)
        {
            byte[] valueBytes = BitConverter.GetBytes(value);

            // Reversing on little-endian platforms yields big-endian order, the order bytesToLong
            // undoes.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(valueBytes);
            }

            return valueBytes;
        }
        public static byte[] HashStringToBytes(string secret, int bytesRequired)
        {
            SHA512 sha512 = SHA512.Create();
            byte[] result = new byte[bytesRequired];

            byte[] shaResult = HashStringToBytes(secret);

            // Array.Copy throws if bytesRequired exceeds the 64 bytes of a SHA-512 digest.
            Array.Copy(shaResult, 0, result, 0, bytesRequired);

            return result;
        }

        public static byte[] HashStringToBytes(string secret)
        {
            SHA512 sha512 = SHA512.Create();
            Encoding dataEncoding = Encoding.ASCII;
            // ASCII encoding replaces non-ASCII characters with '?', so strings differing only
            // there hash alike.
            byte[] inputData = dataEncoding.GetBytes(secret.ToCharArray());

            // TransformFinalBlock processes the whole input at once, after which Hash holds the
            // 64-byte digest.
            sha512.TransformFinalBlock(inputData, 0, inputData.Length);
            return sha512.Hash;
        }


        private static long bytesToLong(byte[] bytes)
        {
            if (BitConverter.IsLittleEndian)
            {
                // Reverses the caller's array in place; ValueOf passes the clone returned by Data,
                // so the holder's bytes stay intact.
                Array.Reverse(bytes);
            }

            long result = BitConverter.ToInt64(bytes, 0);
            return result;
        }


        public String Text()
        {
            return "LicenseKey [id=" + this.id + ", productCode=" + productCode + ", typeCode=" + typeCode + "]";
        }

        public string GetSha512Base64Hash()
        {
            // The hash covers the provided checksum when there is one, so an invalid key hashes
            // differently from its valid form.
            string keyString = GetKeyString();
            byte[] hash = LicenseKey.HashStringToBytes(keyString);
            string base64 = Convert.ToBase64String(hash);
            base64 = whiteSpacePattern.Replace(base64, "");
            return base64;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace UICore.Code
{
    /// <summary>
    /// Data encoded with Base29. This class serves as a Holder for the raw bytes of the data on the one hand, and the encoded string on the other.
    /// So use this class when you need access to the raw data as well as the encoded string.
    /// </summary>
    sealed class Base29EncodedData
    {

        /// <summary>
        /// Note that all characters below are ASCII.
        /// </summary>
        public readonly static String alphabet = "2345679ACDEFHJKLMNPQRSTUVWXYZ";

        public readonly static int alphabetSize = alphabet.Length;

        /// <summary>
        /// log2(29) ≈ 4.858 bits per character; both length formulas below rest on this value.
        /// </summary>
        readonly static double bitsPerAlphabet = Math.Log(alphabetSize) / Math.Log(2);

        readonly static int byteBits = 8;

        readonly static BigInteger bigIntegerAlphabetSize = new BigInteger(alphabetSize);
  
        /// <summary>
        /// Stores the caller's array itself, so changing it afterwards makes Data and Encoded
        /// disagree. An empty array encodes to an empty string.
        /// </summary>
        public static Base29EncodedData valueOf(byte[] data)
        {
            string encoded = encode(data);
            Base29EncodedData instance = new Base29EncodedData(data, encoded);
            return instance;
        }

        /// <summary>
        /// Use this method if you have data in encoded form, the decoded form of which you want to fit in a specific size later on.
        /// </summary>
        /// <param name="encoded"></param>
        /// <param name="expectedBytes"></param>
        /// <returns></returns>
        public static Base29EncodedData valueOfEncoded(string encoded, int expectedBytes)
        {
            // Throws ArgumentException when the string is too short for expectedBytes, when it
            // holds a character outside the alphabet (matching is case-sensitive), or when it
            // decodes to a value wider than expectedBytes.
            byte[] data = decode(encoded, expectedBytes);
            Base29EncodedData instance = new Base29EncodedData(data, encoded);
            return instance;
        }

        /// <summary>
        /// Fixed-width, big-endian base 29. The first character is the most significant digit, and
        /// unused high digits are '2', the zero digit. 8 bytes give 14 characters; 4 bytes give 7.
        /// </summary>
        private static string encode(byte[] data)
        {
            BigInteger decoded = bytesToBigInteger(data);
            int encodedByteCount = computeEncodedByteCount(data.Length);
            char[] encoded = new char[encodedByteCount];
            // Why iterate downwards? Well, LicenseKey.bytesToLong() requires this order.
            for (int i = encodedByteCount - 1; i >= 0; i--)
            {
                BigInteger remainder;
                decoded = BigInteger.DivRem(decoded, bigIntegerAlphabetSize, out remainder);
                // The remainder is 0 to 28, so the byte cast never truncates.
                encoded[i] = alphabet[(byte)remainder];
            }

            string result = new String(encoded);
            
            return result;
        }

        /// <summary>
        /// Decodes a message into bytes.
        /// </summary>
        /// <param name="encoded">Message to decode.</param>
        /// <param name="expectedBytes">Optionally, the number of bytes. If <= 0 all available bytes will be decoded.</param>
        /// <returns></returns>
        private static byte[] decode(string encoded, int expectedBytes)
        {
            int availableBytes = computeDecodedByteCount(encoded.Length);
            int resultingBytes;
            if (expectedBytes > 0)
            {
                if (availableBytes < expectedBytes)
                {
                    throw new ArgumentException("Message of given length can't produce expected number of bytes");
                }
                else
                {
                    resultingBytes = expectedBytes;
                }
            }
            else
            {
                resultingBytes = availableBytes;
            }

            BigInteger decoded = 0;
            BigInteger iTerm = 1;
            // Why iterate from the end? Because we don't know how many bytes will be contained in the data part of the key and we need to fill in 0 as most significant bits in case the actual number of bytes is smaller than resultingBytes.
            for (int i = encoded.Length - 1; i >= 0; i--)
            {
                int j = alphabet.IndexOf(encoded[i]);


                if (j == -1)
                {
                    throw new ArgumentException("Not in alphabet");
                }

                // Each step weights the digit by one more power of 29, so the rightmost character
                // is the units digit.
                decoded += iTerm * j;
                iTerm *= bigIntegerAlphabetSize;
            }
            
            return bigIntegerToBytes(decoded, resultingBytes);
        }

        /// <summary>
        /// ceil(bytes * 8 / 4.858): 8 bytes give ceil(13.17) = 14 and 4 bytes give ceil(6.59) = 7.
        /// </summary>
        private static int computeEncodedByteCount(int byteCount)
        {
            double encodedByteCount = byteCount * byteBits / bitsPerAlphabet;
            double encodedByteCountCeiling = Math.Ceiling(encodedByteCount);
            return (int)encodedByteCountCeiling;
        }

        /// <summary>
        /// ceil(chars * 4.858 / 8): 14 characters give ceil(8.50) = 9 bytes, so a 14-character id
        /// can be asked for 8.
        /// </summary>
        private static int computeDecodedByteCount(int byteCount)
        {
            double decodedByteCount = byteCount * bitsPerAlphabet / byteBits;
            double decodedByteCountCeiling = Math.Ceiling(decodedByteCount);
            return (int)decodedByteCountCeiling;
        }

        /// <summary>
        /// Takes a byte array and converts it into an unsigned BigInteger.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static BigInteger bytesToBigInteger(byte[] data)
        {
            // The extra leading zero byte keeps the sign bit clear, so a first byte of 0x80 or
            // more is not read as negative. BigInteger expects little-endian order, hence the
            // reverse.
            byte[] littleEndianTempData = new byte[data.Length + 1];
            data.CopyTo(littleEndianTempData, 1);
            Array.Reverse(littleEndianTempData);

            BigInteger bigIntResult = new BigInteger(littleEndianTempData);

            return bigIntResult;
        }

        /// <summary>
        /// Converts a BigInteger into a byte array of the desired size (byte count).
        /// </summary>
        /// <param name="input"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        private static byte[] bigIntegerToBytes(BigInteger input, int size)
        {
            // Reversed to big-endian so the least significant byte comes last, matching the
            // right-aligned copy below.
            byte[] result = input.ToByteArray();
            Array.Reverse(result);

            byte[] full = new byte[size];

            // A value whose top bit is set in all size bytes gains one zero sign byte. For
            // example, 0xFFFFFFFFFFFFFFFF yields 9 bytes for size 8.
            if (result.Length - 1 == size && result[0] == 0)
            {
                // ToByteArray() always returns a more _minimal_ array to encode the given value where the leading byte contains a zero in its most significant bit (MSB) to indicate that the value is unsigned and not signed.
                Array.Copy(result, 1, full, 0, size);
            }
            else
            {
                if (result.Length > size)
                {
                    throw new ArgumentException("Parameter input wont fit in size bytes");
                }
                // Left-pads with zeros. A value of 1 at size 8 becomes seven zero bytes followed
                // by 0x01.
                Array.Copy(result, 0, full, size - result.Length, result.Length);
            }

            return full;
        }

      
        private Base29EncodedData(byte[] data, String encoded)
        {
            this.data = data;
            this.encoded = encoded;
        }

        public int ByteCount{ get { return data.Length; } }

        public int EncodedByteCount { get { return encoded.Length; } }


        /// <summary>
        /// Returns a copy so callers cannot alter the stored bytes.
        /// </summary>
        public byte[] Data{ get { return (byte[])data.Clone(); }}

        public String Encoded{ get { return encoded; } }

        private readonly byte[] data;
        private readonly string encoded;
    }
}

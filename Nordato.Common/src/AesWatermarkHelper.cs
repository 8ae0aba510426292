using System;
using System.Text;

namespace Nordato.Common
{
    /// <summary>
    /// Provides helper methods for setting/verifying a watermark that the Management Server adds/wants to see while encrypting/decrypting.
    /// </summary>
    public static class AesWatermarkHelper
    {
        /// <summary>
        /// Used to modify the watermark so it isn't just a clear text "NORDATO" when looking at the hex, either decrypted or encrypted
        /// </summary>
        private const int Offset = 64;

        private static readonly int WatermarkLength = AesWatermarkArray.Length;
        /// <summary>
        /// The hex values of "NORDATO", modified so that it isn't just plain "NORDATO"
        /// </summary>
        internal static byte[] AesWatermarkArray
        {
            get
            {
                if (_watermarkArray == null)
                {
                    _watermarkArray = Encoding.UTF8.GetBytes("NORDATO");
                    for (int index = 0; index < _watermarkArray.Length; ++index)
                    {
                        _watermarkArray[index] -= Offset;
                    }
                }
                return _watermarkArray;
            }
        }

        private static byte[] _watermarkArray;

        /// <summary>
        /// The value of AesWatermarkArray as a string. Used as a performance optimization.
        /// </summary>
        internal static string AesWatermarkString
        {
            get
            {
                if (String.IsNullOrEmpty(_watermarkString))
                {
                    _watermarkString = Encoding.UTF8.GetString(AesWatermarkArray);
                }
                return _watermarkString;
            }
        }
        private static string _watermarkString;

        /// <summary>
        /// Attaches an AES watermark to the Byte[], which is expected to be UTF8 string value prior to encryption.
        /// </summary>
        /// <param name="input">The input.</param>
        public static Byte[] AttachAesWatermark(Byte[] input)
        {
            var result = new Byte[input.Length + WatermarkLength];
            System.Buffer.BlockCopy(input, 0, result, 0, input.Length);
            System.Buffer.BlockCopy(AesWatermarkArray, 0, result, input.Length, WatermarkLength);
            return result;
        }

        /// <summary>
        /// Attaches an AES watermark to the string, which is expected to be in clear text prior to encryption.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public static string AttachAesWatermark(string input)
        {
            return input + AesWatermarkString;
        }

        /// <summary>
        /// Checks a Byte[] to verify that the AES watermark is in place at the end. The Byte[] should be decrypted prior to calling this method.
        /// </summary>
        /// <param name="decrypted">The decrypted text that should have the AES watermark.</param>
        /// <param name="subBytes">The byte array to be validated minus the AES watermark, if attached.</param>
        /// <returns>Whether or not the AES watermark was included at the end.</returns>
        public static Boolean HasAesWatermark(Byte[] decrypted, out Byte[] subBytes)
        {
            subBytes = null;
            if (decrypted.Length <= WatermarkLength)
            {
                // Doesn't contain both the minimum payload (1 char) and the watermark (5 chars).
                return false;
            }
            int index = decrypted.Length;
            for (int watermarkIndex = WatermarkLength - 1; watermarkIndex >= 0 && index > 0; --index)
            {
                if (decrypted[index - 1] == 0)
                {
                    continue;
                }
                if (AesWatermarkArray[watermarkIndex--] != decrypted[index - 1])
                {
                    return false;
                }
            }
            subBytes = new Byte[index];
            System.Buffer.BlockCopy(decrypted, 0, subBytes, 0, index);
            return true;
        }

        /// <summary>
        /// Checks a string to verify that the AES watermark is in place at the end. The Byte[] should be UTF8 encoded string. The string should be decrypted prior to calling this method.
        /// </summary>
        /// <param name="decrypted">The decrypted text that should have the AES watermark.</param>
        /// <param name="subString">The decrypted string value minus the AES watermark, if attached</param>
        /// <returns>Whether or not the AES watermark was included at the end.</returns>
        public static Boolean HasAesWatermark(string decrypted, out string subString)
        {
            subString = String.Empty;
            //Remove any trailing nulls
            var decryptedTrimmed = decrypted.TrimEnd(new char());
            if (decryptedTrimmed.Length < WatermarkLength || !decryptedTrimmed.EndsWith(AesWatermarkString))
            {
                // Doesn't contain the watermark of 5 characters
                return false;
            }
            subString = decryptedTrimmed.Substring(0, decryptedTrimmed.Length - WatermarkLength);
            return true;
        }
    }
}

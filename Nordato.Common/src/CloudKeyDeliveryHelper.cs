using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using log4net;

namespace Nordato.Common
{
    /// <summary>
    /// A helper class that provides the ability to encrypt and decrypt values using credentials from the license-desktop.
    /// </summary>
    public class CloudKeyDeliveryHelper
    {
        #region Fields
        /// <summary>
        /// Changing the iteration count or any length changes the derived key or IV, so values
        /// encrypted before the change can no longer be decrypted.
        /// </summary>
        private const int IterationCountForPasswordBasedKeyDerivationFunctionTwo = 24000;
        /// <summary>
        /// Key lengths are 24 bytes for Triple DES and 32 bytes for AES-256; the IV lengths, 8 and
        /// 16, match each algorithm's block size.
        /// </summary>
        private const int TripleDesKeyLength = 24;
        private const int TripleDesIvLength = 8;
        private const int AesKeyLength = 32;
        private const int AesIvLength = 16;
        /// <summary>
        /// Rfc2898DeriveBytes rejects salts shorter than 8 bytes.
        /// </summary>
        private const int MinimumSaltLength = 8;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CloudKeyDeliveryHelper));
        #endregion
        /// <summary>
        /// Prevents a default instance of the <see cref="CloudKeyDeliveryHelper"/> class from being created.
        /// </summary>
        protected CloudKeyDeliveryHelper() { }

        /// <summary>
        /// Encrypts the provided value using AES.
        /// For AES, customerPassword, licenseCompanyName and licenseId are used to generate a key
        /// </summary>
        /// <param name="valueToEncrypt">The value to be encrypted.</param>
        /// <param name="customerPassword">The customer password, used to aid in encrypting (e.g. TripleDes) and decrypting.</param>
        /// <param name="licenseCompanyName">The product license company name, used to aid in encrypting (e.g. TripleDes) and decrypting.</param>
        /// <param name="licenseId">The product license id, currently used for an Initialization Vector for encyrypting.</param>
        /// <returns>Returns a string that contains the encrypted value.</returns>
        public static string Encrypt(
            string valueToEncrypt,
            string customerPassword,
            string licenseCompanyName,
            Guid licenseId)
        {
            if (valueToEncrypt == null)
            {
                throw new ArgumentNullException("valueToEncrypt");
            }

            if (customerPassword == null)
            {
                throw new ArgumentNullException("customerPassword");
            }

            if (licenseCompanyName == null)
            {
                throw new ArgumentNullException("licenseCompanyName");
            }

            // An empty Guid is rejected as if it were null.
            if (licenseId == Guid.Empty)
            {
                throw new ArgumentNullException("licenseId");
            }

            // customerPassword is the PBKDF2 password and licenseCompanyName is the salt. An empty
            // company name passes this method but throws ArgumentException in GetPbkDf2Hash.
            byte[] key = GetPbkDf2Hash(customerPassword, licenseCompanyName,
                IterationCountForPasswordBasedKeyDerivationFunctionTwo, AesKeyLength);
            // The IV comes only from licenseId, so Decrypt must be given the same id.
            byte[] iv = CreateVector(licenseId, AesIvLength);
            return AesEncrypt(valueToEncrypt, key, iv);
        }

        /// <summary>
        /// Decrypts the provided value using the encryption key.
        /// For AES, customerPassword, licenseCompanyName and licenseId are used to generate a key
        /// </summary>
        /// <param name="valueToDecrypt">The value to be decrypted.</param>
        /// <param name="customerPassword">The customer password, used to aid in encrypting (e.g. TripleDes) and decrypting.</param>
        /// <param name="licenseCompanyName">The product license company name, used to aid in encrypting (e.g. TripleDes) and decrypting.</param>
        /// <param name="licenseId">The product license id, currently used for an Initialization Vector for decyrypting.</param>
        /// <returns>Returns a string that contains the decrypted value.</returns>
        public static string Decrypt(
            string valueToDecrypt,
            string customerPassword,
            string licenseCompanyName,
            Guid licenseId)
        {
            if (valueToDecrypt == null)
            {
                throw new ArgumentNullException("valueToDecrypt");
            }

            if (customerPassword == null)
            {
                throw new ArgumentNullException("customerPassword");
            }

            if (licenseCompanyName == null)
            {
                throw new ArgumentNullException("licenseCompanyName");
            }

            if (licenseId == Guid.Empty)
            {
                throw new ArgumentNullException("licenseId");
            }

            byte[] key = GetPbkDf2Hash(customerPassword, licenseCompanyName,
                IterationCountForPasswordBasedKeyDerivationFunctionTwo, AesKeyLength);
            byte[] iv = CreateVector(licenseId, AesIvLength);
            bool hasAesWatermark;
            // AES is tried first. AesDecrypt returns null if it threw, and an empty string if the
            // plaintext lacks the watermark.
            string result = AesDecrypt(valueToDecrypt, key, iv, out hasAesWatermark);

            // Check to see if decryption failure. IF so, try TripleDES
            // Note that since decrypt failures don't always throw exceptions, we just check whether or not it's null.
            if (!hasAesWatermark && String.IsNullOrEmpty(result))
            {
                // Falls back to Triple DES only when AES failed or found no watermark. An
                // encrypted empty string comes back as "" with the watermark, so it does not fall
                // back. Triple DES errors propagate, so input such as non-Base64 text ends in a
                // FormatException.
                key = GetPbkDf2Hash(customerPassword, licenseCompanyName,
                    IterationCountForPasswordBasedKeyDerivationFunctionTwo, TripleDesKeyLength);
                iv = CreateVector(licenseId, TripleDesIvLength);
                result = TripleDesDecrypt(valueToDecrypt, key, iv);
            }
            return result;
        }

        /// <summary>
        /// Gets the PBKDF #2 hash for the given password and salt value.
        /// </summary>
        /// <param name="password">The password to hash.</param>
        /// <param name="salt">The salt to use in order to prevent a dictionary attack.</param>
        /// <param name="iterationCount">The number of iterations.</param>
        /// <param name="desiredKeySize">Size of the desired key.</param>
        /// <returns></returns>
        public static byte[] GetPbkDf2Hash(string password, string salt, int iterationCount, int desiredKeySize)
        {
            if (String.IsNullOrEmpty(salt))
            {
                throw new ArgumentException("The salt parameter must not be null or empty.");
            }

            // The minimum length of the key to derive is eight octets.
            // https://www.cryptsoft.com/pkcs11doc/v220/group__SEC__12__42__PBE__MECHANISMS.html
            var currentSaltLength = salt.Length;
            // Pads a short salt with the digits 1, 2, ... until it is 8 characters long: "Acme"
            // becomes "Acme1234" and "Corp123" becomes "Corp1231". At most 7 digits are added, so
            // each digit is one character. UTF-8 gives at least one byte per character, so the
            // salt reaches 8 bytes.
            if (currentSaltLength < MinimumSaltLength)
            {
                var sb = new StringBuilder(salt);
                for (int i = 1; i < (MinimumSaltLength - currentSaltLength) + 1; i++)
                {
                    sb.Append(i.ToString(CultureInfo.InvariantCulture));
                }
                salt = sb.ToString();
            }

            byte[] passwordBytes;
            byte[] saltBytes;
            byte[] generatedKeyBytes;

            // A null password throws ArgumentNullException here.
            passwordBytes = Encoding.UTF8.GetBytes(password);
            saltBytes = Encoding.UTF8.GetBytes(salt);

            using (var rfc = new Rfc2898DeriveBytes(passwordBytes, saltBytes, iterationCount))
            {
                // The same password, salt, iteration count and size always give the same bytes,
                // which is how Decrypt rebuilds the key used by Encrypt.
                generatedKeyBytes = rfc.GetBytes(desiredKeySize);
            }

            return generatedKeyBytes;
        }

        /// <summary>
        /// Decrypts the specified input string using the symmetric algorithm Triple-DES.
        /// </summary>
        /// <param name="input">The input string to decrypt.</param>
        /// <param name="tripleDesKey">The Triple-DES Key to use.</param>
        /// <param name="tripleDesIv">The Triple-DES Initialization Vector.</param>
        /// <returns>The decrypted input string.</returns>
        private static string TripleDesDecrypt(string input, byte[] tripleDesKey, byte[] tripleDesIv)
        {
            string result;
            try
            {
                using (var tripleDES = TripleDES.Create())
                {
                    ICryptoTransform decryptor = tripleDES.CreateDecryptor(tripleDesKey, tripleDesIv);
                    var bytes = Convert.FromBase64String(input);
                    var cs = new CryptoStream(new MemoryStream(bytes), decryptor, CryptoStreamMode.Read);
                    // The buffer is sized to the ciphertext, which is never shorter than the
                    // plaintext. The unused zero tail is removed by TrimEnd, along with any
                    // trailing '\0' that was part of the plaintext itself.
                    byte[] buf = new Byte[bytes.Length];
                    cs.Read(buf, 0, buf.Length);
                    result = Encoding.UTF8.GetString(buf).TrimEnd('\0');
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error decrypting via TripleDES", ex);
                // Unlike the AES path, this rethrows, because Triple DES is the last option
                // Decrypt tries.
                throw;
            }
            return result;
        }

        /// <summary>
        /// Encrypts the specified input string using the symmetric algorithm AES.
        /// </summary>
        /// <param name="input">The input string to encrypt.</param>
        /// <param name="aesKey">The AES Key to use.</param>
        /// <param name="aesIv">The AES Initialization Vector.</param>
        /// <returns>The encrypted input string.</returns>
        private static string AesEncrypt(string input, byte[] aesKey, byte[] aesIv)
        {
            string result;
            try
            {
                var aesProvider = new AesCryptoServiceProvider
                {
                    Mode = CipherMode.CBC,
                };
                using (AesCryptoServiceProvider aesCrypto = aesProvider)
                {
                    ICryptoTransform encryptor = aesCrypto.CreateEncryptor(aesKey, aesIv);
                    using (var output = new MemoryStream())
                    {
                        using (var csEncrypt = new CryptoStream(output, encryptor, CryptoStreamMode.Write))
                        {
                            // The watermark is added before encryption so that AesDecrypt can tell
                            // a real AES payload from bytes produced by the wrong key or
                            // algorithm.
                            var bytes = AesWatermarkHelper.AttachAesWatermark(Encoding.UTF8.GetBytes(input));
                            csEncrypt.Write(bytes, 0, bytes.Length);
                            // FlushFinalBlock writes the last padded block; without it the
                            // ciphertext would be incomplete.
                            csEncrypt.FlushFinalBlock();
                        }
                        // ToArray runs after disposing the CryptoStream has closed output;
                        // MemoryStream.ToArray still works on a closed stream.
                        result = Convert.ToBase64String(output.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error encrypting via AES", ex);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Decrypts the specified input string using the symmetric algorithm AES.
        /// </summary>
        /// <param name="input">The input string to decrypt.</param>
        /// <param name="aesKey">The AES Key to use.</param>
        /// <param name="aesIv">The AES Initialization Vector.</param>
        /// <param name="hasAesWatermark">A boolean to determine if the string has an AES watermark.</param>
        /// <returns>The decrypted input string.</returns>
        private static String AesDecrypt(String input, byte[] aesKey, byte[] aesIv, out bool hasAesWatermark)
        {
            hasAesWatermark = false;
            string result;
            try
            {
                var aesProvider = new AesCryptoServiceProvider
                {
                    Mode = CipherMode.CBC,
                };
                using (AesCryptoServiceProvider aesCrypto = aesProvider)
                {
                    ICryptoTransform decryptor = aesCrypto.CreateDecryptor(aesKey, aesIv);
                    var bytes = Convert.FromBase64String(input);
                    var cs = new CryptoStream(new MemoryStream(bytes), decryptor, CryptoStreamMode.Read);
                    byte[] buf = new Byte[bytes.Length];
                    cs.Read(buf, 0, buf.Length);
                    result = Encoding.UTF8.GetString(buf).TrimEnd('\0');
                    string subString;
                    hasAesWatermark = AesWatermarkHelper.HasAesWatermark(result, out subString);
                    // With no watermark, the result is set to empty so that Decrypt treats the
                    // input as not AES.
                    result = hasAesWatermark ? subString : String.Empty;
                }
            }
            catch (Exception ex)
            {
                // Logged at Debug and swallowed, because a wrong key or non-AES input is expected
                // here before the Triple DES fallback.
                Logger.Debug("Error decrypting via AES", ex);
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Creates the vector.
        /// </summary>
        /// <param name="uniqueIdentifier">The unique identifier.</param>
        /// <param name="ivLength">The iv length.</param>
        /// <returns></returns>
        private static byte[] CreateVector(Guid uniqueIdentifier, int ivLength)
        {
            var byteArray = uniqueIdentifier.ToByteArray();
            // A Guid gives 16 bytes in ToByteArray order. AES keeps all 16, and Triple DES keeps
            // only the first 8.
            Array.Resize(ref byteArray, ivLength);
            return byteArray;
        }
    }
}

/*
 * Provides string encryption helpers. AesEncrypt and Decrypt use AES-CBC with a fixed key and a
 * random IV that travels separately. A password-based pair derives both key and IV from the
 * password, and GetSha1Hash gives a hex SHA-1 hash. Decrypt tries AES with a watermark check, then
 * TripleDES, then AES without the check, and returns the first non-empty text. The fixed key
 * arrays are built lazily and cached in static fields, with the same arguments as
 * ArraySizeHelper's TripleDES and AES keys.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using Nordato.Common;
using log4net;

namespace Nordato.Common
{
    public static class CryptoHelper
    {
        #region Class Immutables
        private const string HexStringFormat = "x2";
        #endregion

        #region Class Fields
        /// <summary>
        /// Cached TripleDES key; stays null until first read.
        /// </summary>
        private static byte[] _tripleDesWeakReferenceBytes;
        /// <summary>
        /// Cached AES key shared by AesEncrypt and Decrypt.
        /// </summary>
        private static byte[] _aesWeakReferenceBytes;
        #endregion

        #region Class Properties

        /// <summary>
        /// Built on first use and reused afterward. It takes the same arguments as
        /// ArraySizeHelper.SegmentZero, and Decrypt uses it only in its TripleDES attempt.
        /// </summary>
        private static byte[] TripleDesWeakReferenceBytes
        {
            get
            {
                if (_tripleDesWeakReferenceBytes == null)
                {
                    Array arrayReferenceValues = new object[1];
                    String weakReferenceAddress = WeakReferenceArrayResizer.CalculateAddress(ref arrayReferenceValues);
                    _tripleDesWeakReferenceBytes = WeakReferenceArrayResizer.WeakReferenceTracker.AdjustAddress(-14, weakReferenceAddress);
                }
                return _tripleDesWeakReferenceBytes;
            }
        }

        /// <summary>
        /// Built on first use and reused afterward. It takes the same arguments as
        /// ArraySizeHelper.SegmentOne.
        /// </summary>
        private static byte[] AesWeakReferenceBytes
        {
            get
            {
                if (_aesWeakReferenceBytes == null)
                {
                    Array arrayReferenceValues = new object[0];
                    String weakReferenceAddress = WeakReferenceArrayResizer.CalculateAddress(ref arrayReferenceValues);
                    _aesWeakReferenceBytes = WeakReferenceArrayResizer.WeakReferenceTracker.AdjustAddress(14, weakReferenceAddress);
                }
                return _aesWeakReferenceBytes;
            }
        }
        #endregion

        private static readonly ILog Logger = LogManager.GetLogger(typeof(CryptoHelper));

        /// <summary>
        /// Encodes the input with Encoding.Default, so the bytes hashed depend on the platform's
        /// default encoding. Each of the 20 hash bytes becomes two lowercase hex digits, giving a
        /// 40-character string.
        /// </summary>
        public static string GetSha1Hash(string inputString)
        {
            var sha1 = new SHA1CryptoServiceProvider();
            var inputBytes = Encoding.Default.GetBytes(inputString);
            var inputHash = sha1.ComputeHash(inputBytes);

            var sb = new StringBuilder();
            for (int i = 0; i < inputHash.Length; i++)
            {
                sb.Append(inputHash[i].ToString(HexStringFormat));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Encrypts with the fixed AES key and a new random IV on every call, so the same text
        /// gives different output each time. The caller must keep base64Iv with base64Value,
        /// because Decrypt needs both. Errors are logged and rethrown.
        /// </summary>
        public static void AesEncrypt(string valueToEncrypt, out string base64Value, out string base64Iv)
        {
            try
            {
                using (var symmetricProvider = new AesCryptoServiceProvider())
                {
                    symmetricProvider.Key = AesWeakReferenceBytes;
                    symmetricProvider.Mode = CipherMode.CBC;
                    symmetricProvider.GenerateIV();
                    using (var cryptoTransform = symmetricProvider.CreateEncryptor())
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
                            {
                                using (var streamWriter = new StreamWriter(cryptoStream))
                                {
                                    //Attach a watermark so we can verify decryption
                                    valueToEncrypt = AesWatermarkHelper.AttachAesWatermark(valueToEncrypt);
                                    streamWriter.Write(valueToEncrypt);
                                    // The writer and the crypto stream must both be flushed, and
                                    // the final block written, before memoryStream is read.
                                    // Otherwise buffered characters and the padded last block
                                    // would be missing from base64Value.
                                    streamWriter.Flush();
                                    cryptoStream.Flush();
                                    cryptoStream.FlushFinalBlock();
                                    base64Value = Convert.ToBase64String(memoryStream.ToArray());
                                    base64Iv = Convert.ToBase64String(symmetricProvider.IV);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error encrypting via AES", ex);
                throw;
            }
        }

        //This function also encrypts / decrypts but uses the password only with a specific salt - basically what's connected -
        //does not store IV or randomness on a string - literally use password to encrypt value
        //Requires no external start up or references to any other functions to decrypt
        public static string AESEncryptUsingPassword(string valueToEncrypt, string password)
        {
            // Derives the key and IV from the password with Rfc2898DeriveBytes, which defaults to
            // PBKDF2 with HMAC-SHA1. Equal password and text therefore always give equal
            // ciphertext. Errors, including a null password, are logged and give an empty string.
            string base64Value = "";

            try
            {
                using (var symmetricProvider = new AesCryptoServiceProvider { Mode = CipherMode.CBC })
                {
                    // The salt is the ASCII digits of the password's length. It is zero-padded to
                    // 8 bytes because Rfc2898DeriveBytes rejects shorter salts. Example: a
                    // 12-character password gives '1', '2' followed by six zero bytes.
                    var salt = Encoding.ASCII.GetBytes(password.Length.ToString());
                    if (salt.Length < 8)
                    {
                        Array.Resize(ref salt, 8);
                    }

                    var passwordKey = new Rfc2898DeriveBytes(password, salt);
                    // GetBytes continues one derived stream, so the key and IV are two consecutive
                    // 16-byte slices (an AES-128 key). AESDecryptUsingPassword must ask for them
                    // in the same order.
                    byte[] key = passwordKey.GetBytes(16);
                    byte[] Iv = passwordKey.GetBytes(16);

                    using (var cryptoTransform = symmetricProvider.CreateEncryptor(key, Iv))
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
                            {
                                var contentIn = Encoding.UTF8.GetBytes(valueToEncrypt);
                                cryptoStream.Write(contentIn, 0, contentIn.Length);
                                // The final padded block is written before the stream is read, so
                                // the output is complete.
                                cryptoStream.FlushFinalBlock();

                                base64Value = Convert.ToBase64String(memoryStream.ToArray());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error sinmple-encrypting via AES", ex);
            }

            return base64Value;
        }

        //This function also encrypts / decrypts but uses the password only with a specific salt - basically what's connected -
        //does not store IV or randomness on a string - literally use password to encrypt value
        //Requires no external start up or references to any other functions to decrypt
        public static string AESDecryptUsingPassword(string base64toDecrypt, string password)
        {
            // Repeats the encryptor's salt and derivation steps exactly, so it only recovers text
            // made by AESEncryptUsingPassword with the same password. The StreamReader defaults to
            // UTF-8, which matches the bytes written there. Invalid Base64, a wrong password or
            // bad padding is logged and gives an empty string.
            string decryptedText = "";

            try
            {
                var init = Convert.FromBase64String(base64toDecrypt);
                using (var symmetricProvider = new AesCryptoServiceProvider { Mode = CipherMode.CBC })
                {
                    var salt = Encoding.ASCII.GetBytes(password.Length.ToString());
                    if (salt.Length < 8)
                    {
                        Array.Resize(ref salt, 8);
                    }

                    var passwordKey = new Rfc2898DeriveBytes(password, salt);
                    var key = passwordKey.GetBytes(16);
                    var Iv = passwordKey.GetBytes(16);

                    using (var cryptoTransform = symmetricProvider.CreateDecryptor(key, Iv))
                    {
                        using (var memoryStream = new MemoryStream(init))
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Read))
                            using (var reader = new StreamReader(cryptoStream))
                            {
                                decryptedText = reader.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error simple-decrypting via AES", ex);
            }

            return decryptedText;
        }




        /// <summary>
        /// Reverses AesEncrypt with the caller's IV. It then falls back to TripleDES and to AES
        /// without a watermark check, returning the first non-empty text. Once hasAesWatermark is
        /// true, no fallback runs, even if the text without its watermark is empty. Invalid Base64
        /// in base64Value throws before any attempt is made.
        /// </summary>
        public static string Decrypt(string base64Value, string base64Iv)
        {
            var resultString = string.Empty;
            var cypherText = Convert.FromBase64String(base64Value);
            var hasAesWatermark = false;

            // First try with AES
            using (var symmetricProvider = new AesCryptoServiceProvider())
            {
                try
                {
                    symmetricProvider.Key = AesWeakReferenceBytes;
                    symmetricProvider.IV = Convert.FromBase64String(base64Iv);
                    symmetricProvider.Mode = CipherMode.CBC;
                    using (var cryptoTransform = symmetricProvider.CreateDecryptor())
                    {
                        using (var memoryStream = new MemoryStream(cypherText))
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Read))
                            {
                                using (var streamReader = new StreamReader(cryptoStream))
                                {
                                    // Text without the watermark is replaced by an empty string
                                    // here, which lets the later attempts run.
                                    resultString = streamReader.ReadToEnd();
                                    // By removing the watermark will allow older versions of nordato
                                    // to still work with this encrpytion as they dont expect a watermark
                                    resultString = (hasAesWatermark = AesWatermarkHelper.HasAesWatermark(resultString, out string removedWatermark)) ? removedWatermark : string.Empty;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Possibly decrypted with something else we used before
                    Logger.DebugFormat("Failed to decrypt via AES, will try TripleDES later\n{0}", ex.Message);
                    resultString = string.Empty;
                }
            }

            // Now try with TripleDES (used by ColdFusion)
            if (!hasAesWatermark && string.IsNullOrEmpty(resultString))
            {
                // TripleDES needs an 8-byte IV, so a 16-byte IV from AesEncrypt makes the IV
                // setter throw. The catch below turns that into an empty result.
                using (var symmetricProvider = new TripleDESCryptoServiceProvider())
                {
                    try
                    {
                        symmetricProvider.Key = TripleDesWeakReferenceBytes;
                        symmetricProvider.IV = Convert.FromBase64String(base64Iv);
                        symmetricProvider.Mode = CipherMode.CBC;
                        using (var cryptoTransform = symmetricProvider.CreateDecryptor())
                        {
                            using (var memoryStream = new MemoryStream(cypherText))
                            {
                                using (var cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Read))
                                using (var streamReader = new StreamReader(cryptoStream))
                                {
                                    resultString = streamReader.ReadToEnd();
                                }                                
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Possibly decrypted with something else we used before
                        Logger.DebugFormat("Failed to decrypt via TripleDES, will try Rijndael later\n{0}", ex.Message);
                        resultString = string.Empty;
                    }
                }
            }

            // now try with an old algorithm
            if (!hasAesWatermark && string.IsNullOrEmpty(resultString))
            {
                // The last attempt uses the same key and IV as the first but returns any text that
                // decrypts, without checking for the watermark. Its exceptions are logged and
                // rethrown to the caller.
                var symmetricProvider = new AesCryptoServiceProvider { Mode = CipherMode.CBC };
                using (symmetricProvider)
                {
                    try
                    {

                        symmetricProvider.Key = AesWeakReferenceBytes;
                        symmetricProvider.IV = Convert.FromBase64String(base64Iv);
                        using (var cryptoTransform = symmetricProvider.CreateDecryptor())
                        {
                            using (var memoryStream = new MemoryStream(cypherText))
                            {
                                using (var cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Read))
                                using (var streamReader = new StreamReader(cryptoStream))
                                {
                                    resultString = streamReader.ReadToEnd();
                                }                                
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // This should not be the case
                        Logger.Error("Error decrypting via Rijndael", ex);
                        throw;
                    }
                }
            }

            return resultString;
        }
    }
}

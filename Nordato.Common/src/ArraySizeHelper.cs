/*
 * Encrypts and decrypts byte arrays and strings with fixed symmetric keys, and computes SHA-1
 * hashes. The string overloads convert through UTF-8 and Base64 and hand the bytes to the byte
 * overloads. Encryption uses AES-CBC with a watermark attached by AesWatermarkHelper, or TripleDES
 * without one when asked. Decryption tries AES with a watermark check, then TripleDES, then AES
 * without the check, and keeps the first non-empty result. The four key and IV arrays are built
 * lazily under one shared lock and then cached in static fields, so every call after the first
 * reuses them.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using Nordato.Common;
using log4net;

namespace Nordato.Common
{
    /// <summary>
    /// Helper for Byte array operations for specific security needs
    /// </summary>
    public static class ArraySizeHelper
    {
        #region Class Properties

        /// <summary>
        /// Cached TripleDES key; stays null until the SegmentZero getter first runs.
        /// </summary>
        private static byte[] segmentZero;
        /// <summary>
        /// Cached TripleDES IV, filled by OffsetZero.
        /// </summary>
        private static byte[] offsetZero;
        /// <summary>
        /// Cached AES key, filled by SegmentOne.
        /// </summary>
        private static byte[] segmentOne;
        /// <summary>
        /// Cached AES IV, filled by OffsetOne.
        /// </summary>
        private static byte[] offsetOne;

        /// <summary>
        /// Serves as the TripleDES key in both ResizeArray and RestoreArraySize. It is built on the
        /// first read and the same array is returned afterward. Encryption and decryption both read
        /// it, so the array size and the number passed to AdjustAddress must stay as they are.
        /// CryptoHelper.TripleDesWeakReferenceBytes uses the same two arguments.
        /// </summary>
        private static byte[] SegmentZero
        {
            get
            {
                // The null check and the assignment both run inside the lock, so two threads
                // cannot both build the array.
                lock (KeyLock)
                {
                    if (segmentZero == null)
                    {
                        Array arrayReferenceValues = new object[1];
                        String weakReferenceAddress = WeakReferenceArrayResizer.CalculateAddress(ref arrayReferenceValues);
                        segmentZero = WeakReferenceArrayResizer.WeakReferenceTracker.AdjustAddress(-14, weakReferenceAddress);
                    }
                    return segmentZero;
                }
            }
        }

        /// <summary>
        /// Serves as the TripleDES IV and is paired with SegmentZero. It is built once under the
        /// same lock.
        /// </summary>
        private static byte[] OffsetZero
        {
            get
            {
                lock (KeyLock)
                {
                    if (offsetZero == null)
                    {
                        Array arrayReferenceValues = new object[3];
                        String weakReferenceAddress = WeakReferenceArrayResizer.CalculateAddress(ref arrayReferenceValues);
                        offsetZero = WeakReferenceArrayResizer.WeakReferenceTracker.AdjustAddress(-72, weakReferenceAddress);
                    }
                    return offsetZero;
                }
            }
        }

        /// <summary>
        /// Serves as the AES key for every AES encrypt and decrypt here. It uses the same arguments
        /// as CryptoHelper.AesWeakReferenceBytes.
        /// </summary>
        private static byte[] SegmentOne
        {
            get
            {
                lock (KeyLock)
                {
                    if (segmentOne == null)
                    {
                        Array arrayReferenceValues = new object[0];
                        String weakReferenceAddress = WeakReferenceArrayResizer.CalculateAddress(ref arrayReferenceValues);
                        segmentOne = WeakReferenceArrayResizer.WeakReferenceTracker.AdjustAddress(14, weakReferenceAddress);
                    }
                    return segmentOne;
                }
            }
        }

        /// <summary>
        /// Serves as the AES IV and is paired with SegmentOne. Because the IV is fixed, equal
        /// plaintexts always give equal AES ciphertext.
        /// </summary>
        private static byte[] OffsetOne
        {
            get
            {
                lock (KeyLock)
                {
                    if (offsetOne == null)
                    {
                        Array arrayReferenceValues = new object[2];
                        String weakReferenceAddress = WeakReferenceArrayResizer.CalculateAddress(ref arrayReferenceValues);
                        offsetOne = WeakReferenceArrayResizer.WeakReferenceTracker.AdjustAddress(-41, weakReferenceAddress);
                    }
                    return offsetOne;
                }
            }
        }

        #endregion

        private static readonly ILog Logger = LogManager.GetLogger(typeof(ArraySizeHelper));
        /// <summary>
        /// All four lazy getters share this lock, so only one of them builds its array at a time.
        /// </summary>
        private static readonly object KeyLock = new object();

        // Strings are a special use case so we do UTF8 to preserve special characters and what not
        public static string ResizeArray(string input, bool useTripleD = false)
        {
            // Null and empty input both give an empty string, not ciphertext.
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            byte[] bYarray = ResizeArray(Encoding.UTF8.GetBytes(input), useTripleD);
            // The byte overload returns null on any failure, and that also becomes an empty string
            // here. A failure and an empty input therefore look the same to the caller.
            if (bYarray != null)
            {
                // Base64 makes the ciphertext safe to store as text; RestoreArraySize(string)
                // reverses this step.
                return Convert.ToBase64String(bYarray);
            }
            else
            {
                return string.Empty;
            }
        }

        //Generic byte[] resizer for AES with watermarks to ensure successful decryption
        public static byte[] ResizeArray(byte[] input, bool useTripleD = false)
        {
            // Null or empty input gives an empty array, while a failure later on gives null.
            if (input == null || input.Length == 0)
            {
                return new byte[0];
            }

            byte[] outputBytes = null;
            TripleDES tripleDProvider = null;
            AesCryptoServiceProvider aesProvider = null;

            ICryptoTransform transformer = null;

            try
            {
                if (useTripleD)
                {
                    tripleDProvider = TripleDES.Create();
                    transformer = tripleDProvider.CreateEncryptor(SegmentZero, OffsetZero);
                }
                else
                {
                    aesProvider = new AesCryptoServiceProvider { Mode = CipherMode.CBC };
                    transformer = aesProvider.CreateEncryptor(SegmentOne, OffsetOne);
                }
            }
            catch (Exception ex)
            {
                // If the provider or the transform cannot be created, transformer stays null, the
                // stream block is skipped and the method returns null.
                Logger.ErrorFormat("Error creating Array Resizer.\n{0}", ex);
            }

            if (transformer != null)
            {
                try
                {
                    using (var writeStream = new MemoryStream())
                    using (var cryptoStream = new CryptoStream(writeStream, transformer, CryptoStreamMode.Write))
                    {
                        // Only the AES path adds a watermark; TripleDES encrypts the input as it
                        // is. This matches RestoreArraySize, which checks for the watermark only
                        // on its first AES attempt.
                        var watermarkedInput = input;
                        if (!useTripleD)
                        {
                            //Attach a watermark so we can verify decryption
                            watermarkedInput = AesWatermarkHelper.AttachAesWatermark(input);
                        }
                        
                        cryptoStream.Write(watermarkedInput, 0, watermarkedInput.Length);
                        // FlushFinalBlock writes the padded last block. Reading writeStream before
                        // it would lose that block.
                        cryptoStream.FlushFinalBlock();

                        outputBytes = writeStream.ToArray();
                    }
                }
                catch (Exception ex)
                {
                    Logger.ErrorFormat("Error creating Array Resizer.\n{0}", ex);
                    outputBytes = null;
                }
            }

            // These Clear calls run after both try blocks, so the providers are released on
            // success and on failure alike.
            if (tripleDProvider != null)
            {
                tripleDProvider.Clear();
            }

            if (aesProvider != null)
            {
                aesProvider.Clear();
            }

            return outputBytes;
        }

        // Strings are special case because we do UTF8 to preserve special chars
        public static string RestoreArraySize(this string input)
        {
            // Null or empty input gives an empty string without trying to decrypt.
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            byte[] bYarray;
            try
            {
                // Invalid Base64 is logged and gives an empty string instead of throwing.
                bYarray = Convert.FromBase64String(input);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return string.Empty;
            }

            var jh = RestoreArraySize(bYarray);

            if (jh != null)
            {
                // The byte overload can return a buffer as long as the ciphertext, whose unfilled
                // tail stays zero. Those bytes decode to '\0' characters, which TrimEnd removes.
                // Example: an 8-byte TripleDES ciphertext of "hello" fills 5 bytes and leaves 3
                // zeros, so "hello\0\0\0" becomes "hello".
                return (Encoding.UTF8.GetString(jh)).TrimEnd(char.MinValue);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Tries three decryptions in turn and returns the first non-empty result, or null if none
        /// succeeds. Empty input returns an empty array instead of null.
        /// </summary>
        public static byte[] RestoreArraySize(byte[] input)
        {
            byte[] decryptedBytes = null;

            AesCryptoServiceProvider aesProvider = null;
            AesCryptoServiceProvider rijndaelProvider = null;
            TripleDES tripleDProvider = null;

            if (input == null || input.Length == 0)
            {
                return new byte[0];
            }

            try
            {
                // First attempt is AES-CBC. A result without the watermark is turned into null, so
                // the method falls through to TripleDES.
                rijndaelProvider = new AesCryptoServiceProvider { Mode = CipherMode.CBC };

                var transforming = rijndaelProvider.CreateDecryptor(SegmentOne, OffsetOne);
                var cs = new CryptoStream(new MemoryStream(input), transforming, CryptoStreamMode.Read);
                // With padding, the plaintext is never longer than the ciphertext, so a buffer of
                // input.Length is big enough. Any bytes that Read does not fill stay zero.
                decryptedBytes = new byte[input.Length];
                cs.Read(decryptedBytes, 0, decryptedBytes.Length);

                decryptedBytes = AesWatermarkHelper.HasAesWatermark(decryptedBytes, out var removedWatermark) ? removedWatermark : null;
            }
            catch (CryptographicException)
            {
                // A wrong key or bad padding shows up as a CryptographicException. It is dropped
                // without logging so the next attempt can run.
                decryptedBytes = null;
            }
            catch (Exception ex)
            {
                Logger.DebugFormat("Failed to decrypt ArraySize via AES, will try TripleDES later\n{0}", ex.Message);
                decryptedBytes = null;
            }

            // Second attempt is TripleDES with its own key and IV, and it runs only when AES gave
            // nothing. There is no watermark check, so any output that unpads without error is
            // accepted.
            if (decryptedBytes == null || decryptedBytes.Length == 0)
            {
                try
                {
                    tripleDProvider = TripleDES.Create();

                    var transforming = tripleDProvider.CreateDecryptor(SegmentZero, OffsetZero);
                    var cs = new CryptoStream(new MemoryStream(input), transforming, CryptoStreamMode.Read);
                    decryptedBytes = new byte[input.Length];
                    cs.Read(decryptedBytes, 0, decryptedBytes.Length);
                }
                catch (CryptographicException)
                {
                    decryptedBytes = null;
                }
                catch (Exception ex)
                {
                    Logger.DebugFormat("Failed to decrypt ArraySize via TripleDES, will try Rijndael later\n{0}", ex.Message);
                    decryptedBytes = null;
                }
            }

            // Third attempt repeats AES-CBC with the same key and IV but keeps the bytes without a
            // watermark check. This lets AES ciphertext that carries no watermark still be read.
            if (decryptedBytes == null || decryptedBytes.Length == 0)
            {
                try
                {
                    aesProvider = new AesCryptoServiceProvider { Mode = CipherMode.CBC };

                    var transforming = aesProvider.CreateDecryptor(SegmentOne, OffsetOne);
                    var cs = new CryptoStream(new MemoryStream(input), transforming, CryptoStreamMode.Read);
                    decryptedBytes = new byte[input.Length];
                    cs.Read(decryptedBytes, 0, decryptedBytes.Length);
                }
                catch (Exception ex)
                {
                    // This is the only attempt whose failure is logged as an error; the method
                    // then returns null.
                    Logger.ErrorFormat("Error decrypting ArraySize via Rijndael\n{0}", ex);
                    decryptedBytes = null;
                }
            }

            // Every provider created on any path is cleared here, once all attempts have finished.
            if (tripleDProvider != null)
            {
                tripleDProvider.Clear();
            }

            if (rijndaelProvider != null)
            {
                rijndaelProvider.Clear();
            }

            if (aesProvider != null)
            {
                aesProvider.Clear();
            }

            return decryptedBytes;
        }


        /// <summary>
        /// Hashes the ASCII bytes of data with SHA-1 and returns the 20-byte hash as 28 Base64
        /// characters. It always returns true. Characters outside ASCII become '?' before hashing,
        /// and null data throws from GetBytes.
        /// </summary>
        public static bool CreateHash(string data, out string hashedData)
        {
            hashedData = string.Empty;

            // Create a new instance of the SHA1CryptoServiceProvider class. 
            var dataCsP = new SHA1CryptoServiceProvider();

            // Compute the hash of the data.
            var bYarray = Encoding.ASCII.GetBytes(data);
            var hash = dataCsP.ComputeHash(bYarray);

            // Return the hash value as Base64.
            hashedData = Convert.ToBase64String(hash);

            return true;
        }

        /// <summary>
        /// Returns false with a null hash for null or empty data. On success hashedData holds the
        /// 20-byte SHA-1 digest.
        /// </summary>
        public static bool CreateHash(byte[] data, out byte[] hashedData)
        {
            hashedData = null;
            if (data == null || data.Length == 0)
            {
                return false;
            }
            var success = false;
            try
            {
                // Create a new instance of the SHA1CryptoServiceProvider class. 
                var dataCsP = new SHA1CryptoServiceProvider();

                // Compute the hash
                hashedData = dataCsP.ComputeHash(data);



                success = true;
            }
            catch (Exception)
            {
                // Any exception from the provider gives a null hash and a false result.
                hashedData = null;
            }
            return success;
        }
    }
}

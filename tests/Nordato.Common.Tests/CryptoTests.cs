using System;
using System.Security.Cryptography;
using Xunit;

namespace Nordato.Common.Tests
{
    // The key constants are placeholders as given; these tests use them unchanged.
    public class CryptoTests
    {
        [Fact]
        public void CryptoHelperAesRoundTrip()
        {
            // Decrypt needs both the cipher and the IV returned here.
            CryptoHelper.AesEncrypt("Server=db;Password=p@ss", out var cipher, out var iv);

            Assert.NotEqual("Server=db;Password=p@ss", cipher);
            Assert.Equal("Server=db;Password=p@ss", CryptoHelper.Decrypt(cipher, iv));
        }

        [Fact]
        public void CryptoHelperDecryptOfForeignTextFailsThroughEveryFallback()
        {
            // AES finds no watermark and TripleDES refuses its weak key, both quietly; the last attempt rethrows.
            var iv = Convert.ToBase64String(new byte[16]);
            Assert.ThrowsAny<CryptographicException>(() => CryptoHelper.Decrypt(Convert.ToBase64String(new byte[16]), iv));
        }

        [Fact]
        public void ArraySizeHelperRoundTripKeepsUnicode()
        {
            // The input has non-ASCII letters, so the round trip shows the text encoding survives.
            var cipher = ArraySizeHelper.ResizeArray("Dömäin;Seats:10");

            Assert.NotEqual(string.Empty, cipher);
            Assert.Equal("Dömäin;Seats:10", cipher.RestoreArraySize());
        }

        [Fact]
        public void ArraySizeHelperFailurePaths()
        {
            // The TripleDES keys derived from the given constants are refused as weak keys, so nothing is produced.
            Assert.Equal(string.Empty, ArraySizeHelper.ResizeArray("value", useTripleD: true));
            // Failures come back as an empty string rather than an exception, for bad Base64 and
            // for empty input alike.
            Assert.Equal(string.Empty, ArraySizeHelper.RestoreArraySize("not base64!"));
            Assert.Equal(string.Empty, ArraySizeHelper.ResizeArray(string.Empty));
        }

        [Fact]
        public void WatermarkRemovalDropsTheZeroPadding()
        {
            // The watermarked bytes go at the start of one zero-filled 16-byte AES block, so they
            // must fit in 16 bytes. The payload has to come back without the trailing zeros.
            var padded = new byte[16];
            var watermarked = AesWatermarkHelper.AttachAesWatermark(new byte[] { 1, 2, 3 });
            Buffer.BlockCopy(watermarked, 0, padded, 0, watermarked.Length);

            Assert.True(AesWatermarkHelper.HasAesWatermark(padded, out var payload));
            Assert.Equal(new byte[] { 1, 2, 3 }, payload);
        }

        [Fact]
        public void Sha1Hashes()
        {
            // SHA-1 of "abc" is the standard test vector. CreateHash yields the same digest in
            // Base64: a9 99 3e gives "qZk+".
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", CryptoHelper.GetSha1Hash("abc"));
            Assert.True(ArraySizeHelper.CreateHash("abc", out var hashed));
            Assert.Equal("qZk+NkcGgWq6PiVxeFDCbJzQ2J0=", hashed);
        }

        [Fact]
        public void PasswordEncryptionRoundTripAndWrongPassword()
        {
            var cipher = CryptoHelper.AESEncryptUsingPassword("payload", "secret");

            Assert.Equal("payload", CryptoHelper.AESDecryptUsingPassword(cipher, "secret"));
            // A wrong password gives other output here rather than an exception.
            Assert.NotEqual("payload", CryptoHelper.AESDecryptUsingPassword(cipher, "other"));
        }

        [Fact]
        public void CloudKeyDeliveryRoundTrip()
        {
            var licenseId = Guid.Parse("0f8fad5b-d9cb-469f-a165-70867728950e");
            // The key depends on the password, the company name and the licence id; changing any
            // one gives another key.
            var cipher = CloudKeyDeliveryHelper.Encrypt("storage-key", "customer password", "Company", licenseId);

            Assert.Equal("storage-key", CloudKeyDeliveryHelper.Decrypt(cipher, "customer password", "Company", licenseId));
            // A wrong company name gives another key: AES finds no watermark and the TripleDES fallback throws.
            Assert.ThrowsAny<CryptographicException>(() => CloudKeyDeliveryHelper.Decrypt(cipher, "customer password", "Other company", licenseId));
        }
    }
}

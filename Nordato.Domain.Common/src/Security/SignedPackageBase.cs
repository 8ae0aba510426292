/*
 * Holds the hashing shared by PackageSigner and SignedPackageVerifier, so signing and checking
 * digest the same bytes with SHA-256 and name the same algorithm. The content comes from the
 * injected reader; SignedPackageIO's reader leaves the Signature and Certificate entries out of
 * it.
 */
using System.IO;
using System.Security.Cryptography;

namespace Nordato.Domain.Common.Security
{
    public abstract class SignedPackageBase
    {
        #region Protected Properties

        /// <summary>
        /// The OID string that CryptoConfig maps the SHA-256 provider name to; RSA SignHash and
        /// VerifyHash take it to learn which digest the hash is.
        /// </summary>
        protected readonly string HashAlgorithm = CryptoConfig.MapNameToOID("System.Security.Cryptography.SHA256CryptoServiceProvider");
        protected readonly ISignedPackageReader PackageReader;

        #endregion Protected Properties

        #region Constructors

        protected SignedPackageBase(ISignedPackageReader packageReader)
        {
            this.PackageReader = packageReader;
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Computes the hash.
        /// </summary>
        /// <param name="packagePath">The package path.</param>
        protected byte[] ComputeHash(string packagePath)
        {
            byte[] returnValue;
            using (MemoryStream stream = new MemoryStream())
            {
                // The reader may leave the stream's position anywhere, so the overload below
                // rewinds to the start before hashing.
                this.PackageReader.ReadContent(stream, packagePath);
                returnValue = this.ComputeHash(stream);
            }

            return returnValue;
        }

        protected byte[] ComputeHash(Stream stream)
        {
            byte[] returnValue = null;

            // A null stream gives a null hash. An empty stream still gives the 32-byte SHA-256
            // digest of no data.
            if (stream != null)
            {
                stream.Seek(0, SeekOrigin.Begin);
                using (SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider())
                {
                    returnValue = sha256.ComputeHash(stream);
                    sha256.Clear();
                }
            }

            return returnValue;
        }

        #endregion Protected Methods
    }
}

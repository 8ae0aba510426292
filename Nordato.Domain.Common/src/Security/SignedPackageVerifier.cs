/*
 * Checks a signed package in three steps. It recomputes the SHA-256 digest of the package content,
 * reads the stored signature, and verifies that signature with the public key of the certificate
 * embedded in the same package. The certificate is accepted only if its thumbprint is in the given
 * set. The steps mirror PackageSigner's through the shared base class, and a missing file, a
 * rejected certificate or any exception ends in false, not an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace Nordato.Domain.Common.Security
{
    public class SignedPackageVerifier: SignedPackageBase
    {
        #region Logger

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(SignedPackageVerifier));

        #endregion Logger

        #region Private Member Variables

        private readonly IRsaPublicKeyProvider keyProvider;

        #endregion Private Member Variables

        #region Public Methods

        public SignedPackageVerifier(IRsaPublicKeyProvider keyProvider, ISignedPackageReader packageReader) : base(packageReader)
        {
            this.keyProvider = keyProvider;
        }

        public bool Verify(string packagePath, ICollection<string> thumbprints)
        {
            bool returnValue = false;
            try
            {
                if (File.Exists(packagePath))
                {
                    byte[] hash = this.ComputeHash(packagePath);
                    byte[] signature = this.PackageReader.ReadSignature(packagePath);
                    // When the Signature entry is missing, the signature is null and VerifyHash
                    // throws. The catch below turns that into false.
                    returnValue = this.VerifyHash(hash, signature, packagePath, thumbprints);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Signed package could not be verified. Error:" + ex.Message, ex);
            }

            return returnValue;
        }

        #endregion Public Methods

        #region Private Methods

        private bool VerifyHash(byte[] hash, byte[] signature, string packagePath, ICollection<string> thumbprints)
        {
            bool returnValue = false;
            // The key comes from the package's own certificate on each call. A using block accepts
            // a null provider and then skips disposal, so the null branch below is reached safely.
            using (RSACryptoServiceProvider publicKeyProvider = this.keyProvider.GetPublicKeyProvider(packagePath, thumbprints))
            {
                if (publicKeyProvider != null)
                {
                    // True only if the signature was made over exactly this digest, with the
                    // private key that matches this certificate and under the same algorithm OID.
                    returnValue = publicKeyProvider.VerifyHash(hash, this.HashAlgorithm, signature);
                    publicKeyProvider.Clear();
                }
                else
                {
                    Logger.Error("Public key could not be retrieved for " + packagePath + ".");
                }
            }

            return returnValue;
        }

        #endregion Private Methods
    }
}

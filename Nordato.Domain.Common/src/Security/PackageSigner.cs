using System;
using System.IO;
using System.Security.Cryptography;

namespace Nordato.Domain.Common.Security
{
    /// <summary>
    /// Signs a package file with the private key of a LocalMachine certificate, then stores both
    /// the signature and that certificate inside the package.
    /// </summary>
    public class PackageSigner: SignedPackageBase
    {
        #region Logger

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(PackageSigner));

        #endregion Logger

        #region Private Member Variables

        private readonly IRsaCryptoKeyProvider keyProvider;
        private readonly ISignedPackageWriter packageWriter;

        #endregion Private Member Variables

        #region Public Methods

        public PackageSigner(IRsaCryptoKeyProvider keyProvider, ISignedPackageReader packageReader, ISignedPackageWriter packageWriter)
            : base(packageReader)
        {
            this.keyProvider = keyProvider;
            this.packageWriter = packageWriter;
        }

        /// <summary>
        /// Returns false if the file is missing or any step throws; the exception is logged, not
        /// rethrown. The hash covers the content before the signature and certificate entries are
        /// added. True comes back only if a certificate was exported and AddSignature and
        /// AddCertificate both succeeded.
        /// </summary>
        public bool Sign(string packagePath, string thumbprint)
        {
            bool returnValue = false;

            try
            {
                if (File.Exists(packagePath))
                {
                    byte[] hash = this.ComputeHash(packagePath);
                    byte[] signature = this.SignHash(hash, thumbprint);
                    byte[] certificate = this.keyProvider.ExportPublicKey(thumbprint);
                    returnValue = certificate != null
                        && this.packageWriter.AddSignature(signature, packagePath)
                        && this.packageWriter.AddCertificate(certificate, packagePath);
                }
            }
            catch(Exception ex)
            {
                Logger.Error("Signed package could not be created. Error:" + ex.Message, ex);
            }

            return returnValue;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Signs the hash.
        /// </summary>
        /// <param name="hash">The hash.</param>
        /// <param name="thumbprint">The thumbprint.</param>
        private byte[] SignHash(byte[] hash, string thumbprint)
        {
            byte[] returnValue;

            using (RSACryptoServiceProvider keyProv = this.keyProvider.GetPrivateKeyProvider(thumbprint))
            {
                try
                {
                    // Sign directly with the provider that holds the private key, so that a
                    // non-exportable key can sign
                    returnValue = keyProv.SignHash(hash, this.HashAlgorithm);
                }
                catch (CryptographicException)
                {
                    // A key whose provider lacks SHA-256 is opened in a new Key Provider that has it
                    using (RSACryptoServiceProvider verifyingRsa = new RSACryptoServiceProvider())
                    {
                        string keyXml = keyProv.ToXmlString(true);
                        verifyingRsa.FromXmlString(keyXml);

                        returnValue = verifyingRsa.SignHash(hash, this.HashAlgorithm);
                        verifyingRsa.Clear();
                    }
                }

                keyProv.Clear();
            }
            

            return returnValue;
        }

        #endregion Private Methods
    }
}

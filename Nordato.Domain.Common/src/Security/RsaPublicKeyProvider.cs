/*
 * Rebuilds the signer's certificate from a package's Certificate entry and returns its RSA
 * public-key provider, but only if the certificate's thumbprint is in the caller's allowed set. A
 * missing entry, a rejected thumbprint, a non-RSA key or any exception each give null. Rejections
 * and exceptions are logged.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Nordato.Domain.Common.Security
{
    public class RsaPublicKeyProvider : IRsaPublicKeyProvider
    {
        #region Logger

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(RsaPublicKeyProvider));

        #endregion Logger

        #region Private Member Variables

        private readonly ISignedPackageReader packageReader;

        #endregion Private Member Variables

        #region Public Methods

        public RsaPublicKeyProvider(ISignedPackageReader packageReader)
        {
            this.packageReader = packageReader;
        }

        public RSACryptoServiceProvider GetPublicKeyProvider(string packagePath, ICollection<string> thumbprints)
        {
            RSACryptoServiceProvider returnValue = null;
            try
            {
                byte[] certificateData = this.packageReader.ReadCertificate(packagePath);
                // With SignedPackageIO as the reader, a missing file, a missing entry or an empty
                // entry all come back as null, and nothing is logged here.
                if (certificateData != null)
                {
                    X509Certificate2 certificate = new X509Certificate2(certificateData);
                    if (this.IsCertificateThumbprintValid(certificate, thumbprints))
                    {
                        // The as cast gives null when the key is not an RSACryptoServiceProvider;
                        // the caller disposes the provider it gets.
                        returnValue = certificate.PublicKey.Key as RSACryptoServiceProvider;
                    }
                    else
                    { 
                        Logger.Error("Config certificate thumbprint is invalid for " + packagePath + ".");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Public key could not be retrieved. Error:" + ex.Message, ex);
            }

            return returnValue;
        }

        #endregion Public Methods

        #region Private Methods

        private bool IsCertificateThumbprintValid(X509Certificate2 certificate, ICollection<string> thumbprints)
        {
            // Contains uses the collection's own equality. For a List<string> that is
            // case-sensitive, and Thumbprint is upper-case hex, so an allowed entry written in
            // lower case does not match. A null collection throws here, and the caller's catch
            // turns that into a logged null.
            return thumbprints.Contains(certificate.Thumbprint);
        }

        #endregion Private Methods
    }
}

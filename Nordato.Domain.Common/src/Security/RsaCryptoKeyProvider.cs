/*
 * Looks up a certificate by thumbprint in the local machine's personal store. It hands out either
 * the certificate's RSA private-key provider for signing or the encoded public certificate for
 * embedding. Both public methods go through GetCertificate, so each call reopens the store and
 * repeats the search. Every failure is logged and turns into a null result instead of an
 * exception, so callers must test for null.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Nordato.Domain.Common.Security
{
    public class RsaCryptoKeyProvider : IRsaCryptoKeyProvider
    {
        #region Logger

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(RsaCryptoKeyProvider));

        #endregion Logger

        #region Public Methods

        public RSACryptoServiceProvider GetPrivateKeyProvider(string thumbprint)
        {
            RSACryptoServiceProvider returnValue = null;
            try
            {
                X509Certificate2 certificate = this.GetCertificate(thumbprint);
                if ((certificate != null) && certificate.HasPrivateKey)
                {
                    // The as cast gives null when the private key is not held by an
                    // RSACryptoServiceProvider, so another key type looks the same as a missing
                    // key. The caller owns and disposes the returned provider, as
                    // PackageSigner.SignHash does with its using block.
                    returnValue = certificate.PrivateKey as RSACryptoServiceProvider;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Private key could not be retrieved. Error:" + ex.Message, ex);
            }

            return returnValue;
        }

        public byte[] ExportPublicKey(string thumbprint)
        {
            byte[] returnValue = null;

            try
            {
                X509Certificate2 certificate = this.GetCertificate(thumbprint);
                if (certificate != null)
                {
                    // X509ContentType.Cert exports the certificate with its public key only; the
                    // private key is not part of the bytes.
                    returnValue = certificate.Export(X509ContentType.Cert);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Public key could not be exported. Error:" + ex.Message, ex);
            }

            return returnValue;
        }

        #endregion Public Methods

        #region Private Methods

        private X509Certificate2 GetCertificate(string thumbprint)
        {
            X509Certificate2 returnValue = null;
            try
            {
                // OpenExistingOnly makes Open throw if the store does not exist; the catch logs
                // that and the result stays null.
                X509Store store = new X509Store("MY", StoreLocation.LocalMachine);
                store.Open(OpenFlags.OpenExistingOnly);
                // Passing false for validOnly keeps expired or otherwise invalid certificates in
                // the result.
                X509Certificate2Collection collection = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                // Exactly one match is required: no match and duplicate matches both leave the
                // result null.
                if (collection.Count == 1)
                {
                    returnValue = collection[0];
                }

                store.Close();
            }
            catch (Exception ex)
            {
                Logger.Error("Digital signature certificate not found. Error:" + ex.Message, ex);
            }

            return returnValue;
        }

        #endregion Private Methods
    }
}

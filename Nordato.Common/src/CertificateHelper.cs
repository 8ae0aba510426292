using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Nordato.Common
{
    /// <summary>
    /// A helper class to encapsulate logic related to certificates in the Windows System Cert store, plus 
    /// signature verification logic
    /// </summary>
    public static class CertificateHelper
    {
        /// <summary>
        /// Helper for storing the location of where the Microsoft Office Certificate assigned to the user is located within the registry
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        private static string VersionedPath(string version)
        {
            return @"Software\Microsoft\Office\" + version + @"\Common\Signatures";
        }


        /// <summary>
        /// Method that provides access to the Microsoft Office Document Signing certificate assigned to
        /// the currently logged in user. 
        /// </summary>
        /// <param name="onlyValidCerts">Indicate to only return valid certificates</param>
        /// <returns>The Microsoft Office Document Signing certificate assigned to 
        /// the currently logged in user or null if no certificate is found or assigned to our app
        /// </returns>
        public static X509Certificate2 GetOfficeCertificate(bool onlyValidCerts = true)
        {
            X509Certificate2 cert = null;

            try
            {
                var thumbPrint = new byte[] {};
                RegistryHelper reg = new RegistryHelper();
                thumbPrint = (byte[])reg.ReadFromRegistry(VersionedPath("12.0"), "LastSigningCert", Microsoft.Win32.RegistryHive.CurrentUser);
               
                string thumbNailStr = thumbPrint.Aggregate(string.Empty, (current, hashByte) => current + hashByte.ToString("X2"));


                X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly);

                X509Certificate2Collection col = store.Certificates.Find(X509FindType.FindByThumbprint, thumbNailStr, onlyValidCerts);

                if (col.Count != 1)
                {
                    throw new Exception(string.Format("{0} certificates found in store that match", col.Count));
                }

                cert = col[0];
            }
            catch
            {
                // do nothing because we fall back to another mechanism
            }

            return cert;
        }


        public static X509Certificate2 ChooseAndSetOfficeCertificate()
        {
            X509Certificate2 cert = null;

            try
            {
                // Open the store of personal certificates for this user.
                X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly);
                X509Certificate2Collection collection = X509Certificate2UI.SelectFromCollection(store.Certificates,
                    "Signed Trusted Labels Certificate Selection"
                    , "Select the certificate to use for Signed Trusted Labels",
                    X509SelectionFlag.SingleSelection);
                if (collection.Count == 1)
                {
                    cert = collection[0];
                }
                else
                {
                    throw new NullReferenceException("No certificate to use for signed trusted labels");
                }

                // Update the registry location to point at the right cert to use for signing today
                var thumbPrint = new byte[20];
                var validCert = true;
                for (int i = 0; i < 20; i++)
                {
                    if (cert.Thumbprint != null)
                    {
                        var tmpHex = $"{cert.Thumbprint[2 * i]}{cert.Thumbprint[2 * i + 1]}";
                        thumbPrint[i] = Convert.ToByte(tmpHex, 16);
                    }
                    else
                    {
                        validCert = false;
                    }
                }

                if (validCert)
                {
                    RegistryHelper reg = new RegistryHelper();
                    reg.UpdateKeyValue(VersionedPath("12.0"), Microsoft.Win32.RegistryHive.CurrentUser, "LastSigningCert", thumbPrint,Microsoft.Win32.RegistryValueKind.Binary);
                }

            }
            catch
            {
                // do nothing because we fall back to another mechanism
            }

            return cert;
        }

        /// <summary>
        /// Given a certificate and a reference to an errors string, will return if 
        /// the certificate chain is valid, logging any errors that occurred
        /// </summary>
        /// <param name="certificate"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        public static bool VerifyCertificateChain(X509Certificate2 certificate, ref string errors)
        {
            errors = string.Empty;
            if (certificate == null)
            {
                return false;
            }

            var valid = certificate.Verify();

            // if verify returns false, need to revalidate the non-online parts of the certificate chain 
            if (!valid)
            {
                RevalidateCertificateChain(certificate, ref errors, ref valid);
            }

            return valid;
        }

        /// <summary>
        /// Given a certificate, obtain the thumb print
        /// </summary>
        /// <param name="cert"></param>
        /// <returns>The thumb print as a string</returns>
        public static string GetCertificateThumbPrint(X509Certificate2 cert)
        {
            return cert.Thumbprint;
        }

        /// <summary>
        /// Searches the Windows certificate store for a certificate that has the given thumbprint.
        /// </summary>
        /// <param name="onlyValidCerts">
        /// Indicate to only return valid certificates
        /// </param>
        /// <param name="thumbprint">
        /// Certificate's thumbprint for which to search in the certificate store.
        /// </param>
        /// <returns>
        /// The certificate or null if no certificate is found.
        /// </returns>
        public static X509Certificate2 GetCertificateByThumbprint(string thumbprint, bool onlyValidCerts = true)
        {
            X509Certificate2 cert = null;

            try
            {
                // First search the certificate store for the thumbprint
                X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly);

                X509Certificate2Collection col = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, onlyValidCerts);

                if (col.Count != 1)
                {
                    throw new Exception(string.Format("{0} certificates found in store that match", col.Count));
                }

                cert = col[0];
            }
            catch
            {
                // do nothing because we fall back to another mechanism
            }
            return cert;
        }

        public static X509Certificate2 GetDocumentSigningCertificate(bool onlyValidCerts = true)
        {
            X509Certificate2 cert = null;

            try
            {
                // First search the certificate store for an existing document signing certificate
                X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly);

                Oid documentSigning = Oid.FromFriendlyName("Document Signing", OidGroup.All);
                X509Certificate2Collection col = store.Certificates.Find(X509FindType.FindByApplicationPolicy, documentSigning.Value, onlyValidCerts);

                if (col.Count > 0)
                {
                    cert = col[0];
                }
            }
            catch
            {
                // do nothing because we fall back to another mechanism
            }

            return cert;
        }




        // Helper method that will revalidate the certificate chain, mutating the reference arguments
        // attribute after validation and setting valid true if the error code is not one of 
        // the ones that we perform
        private static void RevalidateCertificateChain(X509Certificate2 certificate, ref string errors, ref bool valid)
        {
            valid = true;
            X509Chain ch = new X509Chain();

            ch.Build(certificate);
            ch.ChainPolicy.RevocationMode = X509RevocationMode.Online;
            var logStrBldr = new StringBuilder(errors);

            foreach (var status in ch.ChainElements
                                     .Cast<X509ChainElement>()
                                     .Where(element => (ch.ChainStatus.Length != 0))
                                     .SelectMany(element => element.ChainElementStatus,
                                                 (element, t) => t))
            {
                switch (status.Status)
                {
                    case X509ChainStatusFlags.NoError:
                        continue;

                    case X509ChainStatusFlags.RevocationStatusUnknown:
                        // don't want to log an error
                        break;

                    default:
                        logStrBldr.Append(status.StatusInformation);
                        valid = false;
                        break;

                }
            }

            errors = logStrBldr.ToString();
        }
    }

}

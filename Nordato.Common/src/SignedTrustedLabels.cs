using System.IO.Packaging;

namespace Nordato.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Cryptography.Xml;
    using System.Xml;

    /// <summary>
    /// The core class for validating a certificate and its responses from a specific document package
    /// </summary>
    public class SignedTrustedLabels
    {
        /// <summary>
        /// An enumeration to represent the details behind the validity status of a document package
        /// </summary>
        public enum Status
        {
            NotChecked = -1,
            InvalidCertificate = 0,
            InvalidNumberOfCertificates = 1,
            InvalidNumberOfSignatures = 2,
            InvalidSignature = 3,
            Missing = 4,
            Valid = 5,
        }

        /// <summary>
        /// An indicator to find signatures containing metadata signed from Nordato
        /// </summary>
        private const string cSignatureID = "SignedTrustedLabels";

        /// <summary>
        /// A public getter to the errors the certificate may provide upon Verification
        /// </summary>
        public string CertErrors { get { return _certErrors; } }

        /// <summary>
        /// A public getter for the certificate provided in this signed document
        /// </summary>
        public X509Certificate2 Certificate { get; }

        /// <summary>
        /// A public getter for the verified status of the document
        /// </summary>
        public Status VerifiedStatus { get; }

        /// <summary>
        /// An internal storage container for holding any errors the certificate may provide upon Verification
        /// </summary>
        private readonly string _certErrors = string.Empty;

        /// <summary>
        /// ctor for a signed trusted labels object with a preset status
        /// </summary>
        /// <param name="status"></param>
        public SignedTrustedLabels(Status status)
        {
            Certificate = null;
            VerifiedStatus = status;
        }

        /// <summary>
        /// ctor for a signed trusted labels object with a preset status and certificate
        /// </summary>
        /// <param name="status"></param>
        public SignedTrustedLabels(Status status, X509Certificate2 certificate)
        {
            Certificate = certificate;
            VerifiedStatus = status;
        }

        /// <summary>
        /// <para>Constructor. </para>
        /// <para>fileName can be a path or URL.</para>
        /// </summary>
        /// <param name="filename"></param>
        public SignedTrustedLabels(string filename)
        {
            using (var document = new DocumentPackageHelper(filename, false))
            {
                Certificate = null;
                var list = CollectSignedTrustedLabelsSignatures(new PackageDigitalSignatureManager(document.Package));

                // No Signature at all
                if (list.Count == 0)
                {
                    VerifiedStatus = Status.Missing;
                    return;
                }

                // Can't have more than one signature as it can invalidate the doc
                if (list.Count > 1)
                {
                    VerifiedStatus = Status.InvalidNumberOfSignatures;
                    return;
                }

                var sig = list[0];
                Certificate = sig.Signer as X509Certificate2;
                var result = sig.Verify();
                switch (result)
                {
                    case VerifyResult.CertificateRequired:
                        VerifiedStatus = Status.InvalidNumberOfCertificates;
                        break;
                    case VerifyResult.InvalidCertificate:
                        VerifiedStatus = Status.InvalidCertificate;
                        break;
                    case VerifyResult.Success:
                        VerifiedStatus = CertificateHelper.VerifyCertificateChain(Certificate, ref _certErrors)
                            ? Status.Valid
                            : Status.InvalidCertificate;
                        break;
                    default:
                        VerifiedStatus = Status.InvalidSignature;
                        break;
                }
            }
        }

        /// <summary>
        /// <para>Constructor.</para>
        /// </summary>
        /// <param name="package"></param>
        public SignedTrustedLabels(Package package)
        {
            Certificate = null;
            var list = CollectSignedTrustedLabelsSignatures(new PackageDigitalSignatureManager(package));

            // No Signature at all
            if (list.Count == 0)
            {
                VerifiedStatus = Status.Missing;
                return;
            }

            // Can't have more than one signature as it can invalidate the doc
            if (list.Count > 1)
            {
                VerifiedStatus = Status.InvalidNumberOfSignatures;
                return;
            }

            var sig = list[0];
            Certificate = sig.Signer as X509Certificate2;
            var result = sig.Verify();
            switch (result)
            {
                case VerifyResult.CertificateRequired:
                    VerifiedStatus = Status.InvalidNumberOfCertificates;
                    break;
                case VerifyResult.InvalidCertificate:
                    VerifiedStatus = Status.InvalidCertificate;
                    break;
                case VerifyResult.Success:
                    VerifiedStatus = CertificateHelper.VerifyCertificateChain(Certificate, ref _certErrors)
                        ? Status.Valid
                        : Status.InvalidCertificate;
                    break;
                default:
                    VerifiedStatus = Status.InvalidSignature;
                    break;
            }
        }

        /// <summary>
        /// A package capable of signing documents and data such as generated collateral in OOXML format.
        /// This uses the item level signing mechanism defined below:
        /// https://msdn.microsoft.com/en-us/library/office/cc845345.aspx
        /// This ends up being a wrapper to the Microsoft library:
        /// https://msdn.microsoft.com/en-us/library/system.io.packaging.packagedigitalsignaturemanager.aspx
        /// This is the official standard way of signing documents by MS, also used by Nordato Products. 
        /// Older versions of Excel prior to 2013 could potentially cause corruption:
        /// https://support.office.com/en-us/article/Excel-file-is-corrupted-after-you-sign-it-53b3c625-8389-467b-aa05-cba638112c79
        /// </summary>
        public static void SignPackage(string filename, X509Certificate2 cert, XmlDocument document)
        {
            using (var docPackage = new DocumentPackageHelper(filename, true))
            {
                var dsm = new PackageDigitalSignatureManager(docPackage.Package);
                foreach (var sig in CollectSignedTrustedLabelsSignatures(dsm))
                {
                    dsm.RemoveSignature(sig.SignaturePart.Uri);
                }

                var monitoredUris = docPackage.Package.GetParts().Select(part => part.Uri).ToList();
                var dataObjects = new List<DataObject>();
                var references = new List<Reference>();
                if (document != null)
                {
                    var dataObject = new DataObject { Id = "LabelStoreXMLID", Data = document.ChildNodes };
                    dataObjects.Add(dataObject);
                    references.Add(new Reference("#" + dataObject.Id));
                }
                dsm.CertificateOption = CertificateEmbeddingOption.InSignaturePart;
                dsm.Sign(monitoredUris, cert, null, cSignatureID, dataObjects, references);
                docPackage.Save(filename);
            }
        }

        /// <summary>
        /// A package capable of signing documents and data such as generated collateral in OOXML format.
        /// This uses the item level signing mechanism defined below:
        /// https://msdn.microsoft.com/en-us/library/office/cc845345.aspx
        /// This ends up being a wrapper to the Microsoft library:
        /// https://msdn.microsoft.com/en-us/library/system.io.packaging.packagedigitalsignaturemanager.aspx
        /// This is the official standard way of signing documents by MS, also used by Nordato Products. 
        /// Older versions of Excel prior to 2013 could potentially cause corruption:
        /// https://support.office.com/en-us/article/Excel-file-is-corrupted-after-you-sign-it-53b3c625-8389-467b-aa05-cba638112c79
        /// </summary>
        public static void SignPackage(Package package, X509Certificate2 cert, XmlDocument document)
        {
            var dsm = new PackageDigitalSignatureManager(package);
            foreach (var sig in CollectSignedTrustedLabelsSignatures(dsm))
            {
                dsm.RemoveSignature(sig.SignaturePart.Uri);
            }

            var monitoredUris = package.GetParts().Select(part => part.Uri).ToList();
            var dataObjects = new List<DataObject>();
            var references = new List<Reference>();
            if (document != null)
            {
                var dataObject = new DataObject { Id = "LabelStoreXMLID", Data = document.ChildNodes };
                dataObjects.Add(dataObject);
                references.Add(new Reference("#" + dataObject.Id));
            }
            dsm.CertificateOption = CertificateEmbeddingOption.InSignaturePart;
            dsm.Sign(monitoredUris, cert, null, cSignatureID, dataObjects, references);
        }

        /// <summary>
        /// If a Signed Trusted Labels document has been used to create an MPD, the MPD will also
        /// contain a Signed Trusted Label. Since the MPD label is different from the document label, the MPD
        /// will not be valid and needs to be removed.
        /// </summary>
        /// <param name="filename"></param>
        public static void RemoveNordatoSignature(string filename)
        {
            using (var document = new DocumentPackageHelper(filename, true))
            {
                var dsm = new PackageDigitalSignatureManager(document.Package);
                foreach (var sig in CollectSignedTrustedLabelsSignatures(dsm))
                {
                    dsm.RemoveSignature(sig.SignaturePart.Uri);
                }
            }
        }

        /// <summary>
        /// If a Signed Trusted Labels document has been used to create an MPD, the MPD will also
        /// contain a Signed Trusted Label. Since the MPD label is different from the document label, the MPD
        /// will not be valid and needs to be removed.
        /// </summary>
        public static void RemoveNordatoSignature(Package package)
        {
            var dsm = new PackageDigitalSignatureManager(package);
            foreach (var sig in CollectSignedTrustedLabelsSignatures(dsm))
            {
                dsm.RemoveSignature(sig.SignaturePart.Uri);
            }
        }

        /// <summary>
        /// Reapply Signed Trusted Label, if Trusted Label was originaly signed
        /// </summary>
        /// <param name="filename"></param>
        public string ReapplySignedTrustedLabelIfExists(string filename)
        {
            // Reapply Signed Trusted Label, if Label was originaly signed
            //  NOTE: Any active application with OOXML formats and open with
            //   will not notice the change for SSP as it is external file and is not save back to disk
            var errResult = "Success";
            if ((VerifiedStatus == Status.Valid) || (VerifiedStatus == Status.InvalidSignature))
            {
                var docSigningCert = GetDocumentSigningCertificate();
                if (docSigningCert == null)
                {
                    // Remove Switl hashes
                    RemoveNordatoSignature(filename);
                    errResult = "No useable certificate was found. File will contain the latest metadata but will not have a Signed Trusted Label.";
                }
                else
                {
                    // Re-sign with new metadata
                    //  NOTE: Without passing the last argument on and signing with the old document data, all the files become corrupted in Off13!
                    SignPackage(filename, docSigningCert, null);
                }
            }
            return errResult;
        }

        /// <summary>
        /// Reapply Signed Trusted Label, if Trusted Label was originaly signed
        /// </summary>
        /// <param name="package"></param>
        public string ReapplySignedTrustedLabelIfExists(Package package)
        {
            // Reapply Signed Trusted Label, if Label was originaly signed
            //  NOTE: Any active application with OOXML formats and open with
            //   will not notice the change for SSP as it is external file and is not save back to disk
            var errResult = "Success";
            if ((VerifiedStatus == Status.Valid) || (VerifiedStatus == Status.InvalidSignature))
            {
                var docSigningCert = GetDocumentSigningCertificate();
                if (docSigningCert == null)
                {
                    // Remove Switl hashes
                    RemoveNordatoSignature(package);
                    errResult = "No useable certificate was found. File will contain the latest metadata but will not have a Signed Trusted Label.";
                }
                else
                {
                    // Re-sign with new metadata
                    //  NOTE: Without passing the last argument on and signing with the old document data, all the files become corrupted in Off13!
                    SignPackage(package, docSigningCert, null);
                }
            }
            return errResult;
        }


        /// <summary>
        /// A helper to collect the Signed Trusted Labels signatures.
        /// </summary>
        private static List<PackageDigitalSignature> CollectSignedTrustedLabelsSignatures(PackageDigitalSignatureManager dsm)
        {
            return dsm.Signatures.Where(signature => signature.Signature.Id == cSignatureID)
                                 .ToList();
        }

        /// <summary>
        /// Method that will return the document signing certificate from the certificate store
        /// </summary>
        private X509Certificate2 GetDocumentSigningCertificate()
        {
            // First search the certificate store for the certificate we are using currently
            // For some odd reason this is failing in Office 2013, so additionally making sure
            // we can find a perfectly valid one if there is one in the store
            var docSigningCert = CertificateHelper.GetCertificateByThumbprint(
                CertificateHelper.GetCertificateThumbPrint(Certificate));

            if (docSigningCert == null)
            {
                // If it fails, try the second method
                docSigningCert = CertificateHelper.GetDocumentSigningCertificate(true);
            }

            return docSigningCert;
        }

    }
}

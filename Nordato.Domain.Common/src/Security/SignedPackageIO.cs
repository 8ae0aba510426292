using System;
using System.IO;
using Nordato.Configuration.PackageManager;
using Nordato.Configuration.PackageManager.ZipReduced;

namespace Nordato.Domain.Common.Security
{
    /// <summary>
    /// Represents the Nordato signed package io class.
    /// </summary>
    public class SignedPackageIO : ISignedPackageReader, ISignedPackageWriter
    {
        #region Logger

        /// <summary>
        /// Zip-based reader and writer. The signature and certificate are stored as named entries
        /// next to the content.
        /// </summary>
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(SignedPackageIO));

        #endregion Logger

        #region Private Member Variables

        /// <summary>
        /// Certificate entry name.
        /// </summary>
        private const string CertificateEntryName = "Certificate";

        /// <summary>
        /// Signature entry name.
        /// </summary>
        private const string SignatureEntryName = "Signature";

        #endregion Private Member Variables

        #region ISignedPackageWriter Members

        /// <summary>
        /// Adds the signature.
        /// </summary>
        /// <param name="signature">The signature.</param>
        /// <param name="signedPackagePath">The signed package path.</param>
        public bool AddSignature(byte[] signature, string signedPackagePath)
        {
            bool success = false;
            try
            {
                success = this.AddData(signature, SignatureEntryName, signedPackagePath);
            }
            catch (Exception ex)
            {
                Logger.Error("Signature could not be added to signed package. Error:" + ex.Message, ex);
            }

            return success;
        }

        /// <summary>
        /// Adds the certificate.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <param name="signedPackagePath">The signed package path.</param>
        public bool AddCertificate(byte[] certificate, string signedPackagePath)
        {
            bool success = false;
            try
            {
                success = this.AddData(certificate, CertificateEntryName, signedPackagePath);
            }
            catch (Exception ex)
            {
                Logger.Error("Certificate could not be added to signed package. Error:" + ex.Message, ex);
            }

            return success;
        }

        /// <summary>
        /// Adds the content.
        /// </summary>
        /// <param name="contentPath">The content path.</param>
        /// <param name="signedPackagePath">The signed package path.</param>
        public bool AddContent(string contentPath, string signedPackagePath)
        {
            bool success = false;
            try
            {
                if (File.Exists(contentPath))
                {
                    using (ZipFile zf = File.Exists(signedPackagePath) ? ZipFile.Read(signedPackagePath) : new ZipFile())
                    {
                        zf.UpdateFile(contentPath, string.Empty);
                        zf.Save(signedPackagePath);
                        success = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Content could not be added to signed package. Error:" + ex.Message, ex);
            }

            return success;
        }

        /// <summary>
        /// Reads the signature.
        /// </summary>
        /// <param name="signedPackagePath">The signed package path.</param>
        public byte[] ReadSignature(string signedPackagePath)
        {
            byte[] returnValue = null;

            try
            {
                returnValue = this.ReadData(SignatureEntryName, signedPackagePath);
            }
            catch (Exception ex)
            {
                Logger.Error("Signature could not be read from signed package. Error:" + ex.Message, ex);
            }

            return returnValue;
        }

        /// <summary>
        /// Reads the certificate.
        /// </summary>
        /// <param name="signedPackagePath">The signed package path.</param>
        public byte[] ReadCertificate(string signedPackagePath)
        {
            byte[] returnValue = null;

            try
            {
                returnValue = this.ReadData(CertificateEntryName, signedPackagePath);
            }
            catch (Exception ex)
            {
                Logger.Error("Certificate could not be read from signed package. Error:" + ex.Message, ex);
            }

            return returnValue;
        }

        /// <summary>
        /// Reads the content.
        /// </summary>
        /// <param name="dataStream">The data stream.</param>
        /// <param name="signedPackagePath">The signed package path.</param>
        public void ReadContent(Stream dataStream, string signedPackagePath)
        {
            try
            {
                if ((dataStream != null) && File.Exists(signedPackagePath))
                {
                    NordatoSignedPackageReader.ReadContent(dataStream, "1.7", SignatureEntryName, CertificateEntryName, signedPackagePath);
                }
            }
            catch(Exception ex)
            {
                Logger.Error("Content could not be read from signed package. Error:" + ex.Message, ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds the data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="dataName">Name of the data.</param>
        /// <param name="signedPackagePath">The signed package path.</param>
        private bool AddData(byte[] data, string dataName, string signedPackagePath)
        {
            bool success = false;
            if (data != null)
            {
                using (ZipFile zf = File.Exists(signedPackagePath) ? ZipFile.Read(signedPackagePath) : new ZipFile())
                {
                    zf.AddEntry(dataName, data);
                    zf.Save(signedPackagePath);
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="dataName">Name of the data.</param>
        /// <param name="signedPackagePath">The signed package path.</param>
        private byte[] ReadData(string dataName, string signedPackagePath)
        {
            byte[] returnValue = null;
            if (File.Exists(signedPackagePath))
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    this.ReadDataToStream(dataName, stream, signedPackagePath);
                    returnValue = this.ReadStreamToByteArray(stream);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Reads the data to stream.
        /// </summary>
        /// <param name="dataName">Name of the data.</param>
        /// <param name="dataStream">The data stream.</param>
        /// <param name="signedPackagePath">The signed package path.</param>
        private void ReadDataToStream(string dataName, Stream dataStream, string signedPackagePath)
        {
            using (ZipFile zf = ZipFile.Read(signedPackagePath))
            {
                if (zf.ContainsEntry(dataName))
                {
                    zf[dataName].Extract(dataStream);
                }
            }
        }

        /// <summary>
        /// Reads the stream to byte array.
        /// </summary>
        /// <param name="dataStream">The data stream.</param>
        private byte[] ReadStreamToByteArray(Stream dataStream)
        {
            int length = (int)dataStream.Length;
            if (length > 0)
            {
                byte[] buffer = new byte[length];
                dataStream.Seek(0, SeekOrigin.Begin);
                dataStream.Read(buffer, 0, length);
                return buffer;
            }

            return null;
        }

        #endregion
    }
}

using System.IO.Packaging;

namespace Nordato.Common
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// A class encapsulates methods to open OOXML document from file
    /// or remote URL or save it to a stream and close.
    /// </summary>
    public class DocumentPackageHelper : IDisposable
    {
        private Stream _stream;
        public Package Package { get; private set; }

        /// <summary>
        /// Validates the remote certificate of an SSL connection.
        /// The certificate is accepted only for web requests and only when
        /// there are no SSL policy errors.
        /// </summary>
        /// <param name="sender">
        /// The WebRequest instance that is establishing the connection.
        /// </param>
        /// <param name="certificate">Peer certificate.</param>
        /// <param name="chain">The X509ChainPolicy for the server.</param>
        /// <param name="sslPolicyErrors">SSL policy errors</param>
        /// <returns>True if the certificate is accepted</returns>
        private static bool RemoteCertificateValidation(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            if (!(sender is WebRequest)) return false;
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fileName">
        /// URL of a remote file or its path.
        /// </param>
        /// <param name="writeAccess">
        /// File access type.
        /// True: Permit write access.
        /// </param>
        public DocumentPackageHelper(
            string fileName,
            bool writeAccess)
        {
            if (fileName.StartsWith("http:")
                || fileName.StartsWith("https:"))
            {
                try
                {
                    if (ServicePointManager.ServerCertificateValidationCallback == null)
                    {
                        // Install a validation callback for remote certificates if none is set
                        ServicePointManager.ServerCertificateValidationCallback =
                                RemoteCertificateValidation;
                    }

                    var request 
                        = WebRequest.Create(fileName) as HttpWebRequest;
                    request.Timeout = 10 * 1000; // 10-second timeout
                    request.Credentials = CredentialCache.DefaultNetworkCredentials;

                    var response = request.GetResponse() as HttpWebResponse;
                    using (var sr = response.GetResponseStream())
                    {
                        _stream = new MemoryStream(8192);
                        const int bufferSize = 8192;
                        var buffer = new byte[bufferSize];
                        while (true)
                        {
                            var nReceived = sr.Read(buffer, 0, bufferSize);
                            if (nReceived <= 0) break;
                            _stream.Write(buffer, 0, nReceived);
                        }
                    }
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }
            else
            {
                _stream = System.IO.File.Open(
                    fileName,
                    FileMode.Open,
                    writeAccess ? FileAccess.ReadWrite : FileAccess.Read,
                    FileShare.ReadWrite);
            }

            try
            {
                Package = System.IO.Packaging.Package.Open(
                    _stream,
                    FileMode.Open,
                    writeAccess ? FileAccess.ReadWrite : FileAccess.Read);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// IDisposable implementation.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(
            bool disposing)
        {
            if (Package != null)
            {
                Package.Close();
                Package = null;
            }
            if (_stream != null)
            {
                _stream.Close();
                _stream.Dispose();
                _stream = null;
            }
        }

        /// <summary>
        /// Save to a file or upload to a URL.
        /// </summary>
        /// <param name="fileName">
        /// URL or destination file path.
        /// </param>
        public void Save(string fileName)
        {
            if (fileName.StartsWith("http:")
                || fileName.StartsWith("https:"))
            {
                Package.Flush();
                var request = WebRequest.Create(fileName);
                request.Credentials = CredentialCache.DefaultCredentials;
                request.Method = "PUT";
                using (var stream = request.GetRequestStream())
                {
                    var mstream = _stream as MemoryStream;
                    if (mstream != null)
                        stream.Write(mstream.GetBuffer(), 0, (int) mstream.Length);
                }
                request.GetResponse().Close();
            }
            else
            {
                Package.Flush();
                var fileStream = _stream as FileStream;
                if (fileStream != null
                    && string.Equals(fileStream.Name, Path.GetFullPath(fileName), StringComparison.OrdinalIgnoreCase))
                {
                    fileStream.Flush();
                    return;
                }
                var position = _stream.Position;
                using (var output = System.IO.File.Create(fileName))
                {
                    _stream.Position = 0;
                    _stream.CopyTo(output);
                }
                _stream.Position = position;
            }
        }
    }
}

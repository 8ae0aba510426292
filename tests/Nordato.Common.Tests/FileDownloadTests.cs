using System;
using System.IO;
using System.IO.Packaging;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Nordato.Common.Tests
{
    public class FileDownloadTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder, deleted in
        /// Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "nordato-common-" + Guid.NewGuid().ToString("N"));

        public FileDownloadTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LocalPackageIsFetchedOnlyWhenItChanged()
        {
            var package = Path.Combine(folder, "NORDATO.tcpg");
            File.WriteAllText(package, "package v1");
            var helper = new FileDownloadHelper { SourceFileUri = new Uri(package) };

            // True means a download is needed. Without an id that is always so for an existing,
            // non-empty file.
            Assert.True(helper.VerifyDownloadRequest());
            var downloadedId = helper.DownloadedUniqueId;
            Assert.False(helper.VerifyDownloadRequest(downloadedId));

            // The new content is also longer, so the file differs in size as well as time.
            File.WriteAllText(package, "package v1.1");
            Assert.True(helper.VerifyDownloadRequest(downloadedId));
            // An id that does not match the file counts as changed.
            Assert.True(helper.VerifyDownloadRequest("not an id"));

            // An empty file counts as missing.
            File.WriteAllText(package, string.Empty);
            Assert.False(helper.VerifyDownloadRequest());
        }

        [Fact]
        public void UnsupportedSchemeSetsInvalidUri()
        {
            // The error code is static and shared, so it is reset to make the assertion see only
            // this call's result.
            SyncErrorStringResource.SyncErrorCodeValue = SyncErrorCode.NoError;
            var helper = new FileDownloadHelper { SourceFileUri = new Uri("mailto:admin@example.invalid") };

            Assert.False(helper.VerifyDownloadRequest());
            Assert.Equal(SyncErrorCode.InvalidUri, SyncErrorStringResource.SyncErrorCodeValue);
            Assert.Equal("URI is invalid", SyncErrorStringResource.GetErrorString(SyncErrorStringResource.SyncErrorCodeValue));
        }

        [Fact]
        public void WebPackageIsProbedAndDownloaded()
        {
            var port = FreePort();
            var body = new byte[] { 1, 2, 3, 4, 5 };
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                // Answers exactly two requests, the probe and the download. Only GET gets the
                // body; any other method gets the headers alone.
                var server = new Thread(() =>
                {
                    for (var i = 0; i < 2; i++)
                    {
                        var context = listener.GetContext();
                        context.Response.Headers[HttpResponseHeader.LastModified] = "Wed, 01 Jan 2020 10:00:00 GMT";
                        context.Response.ContentLength64 = body.Length;
                        if (context.Request.HttpMethod == "GET")
                        {
                            context.Response.OutputStream.Write(body, 0, body.Length);
                        }
                        context.Response.Close();
                    }
                }) { IsBackground = true };
                server.Start();

                var helper = new FileDownloadHelper { SourceFileUri = new Uri($"http://127.0.0.1:{port}/NORDATO.tcpg") };
                Assert.True(helper.VerifyDownloadRequest());
                // The id is the URL, "@", the Last-Modified header in UTC with milliseconds, and
                // the content length in brackets, here 5.
                Assert.Equal($"http://127.0.0.1:{port}/NORDATO.tcpg@2020-01-01T10:00:00.000Z[5]", helper.DownloadedUniqueId);

                var target = Path.Combine(folder, "NORDATO.new.tcpg");
                Assert.True(helper.DownloadFile(target));
                Assert.Equal(body, File.ReadAllBytes(target));
                server.Join(5000);
            }
        }

        [Fact]
        public void DocumentPackageSavesACopyAndReportsAFailedUpload()
        {
            var source = Path.Combine(folder, "label.docx");
            // Disposing writes an empty package, which the helper then opens.
            using (Package.Open(source, FileMode.Create))
            {
            }
            var part = new Uri("/label.xml", UriKind.Relative);
            var copy = Path.Combine(folder, "copy.docx");
            using (var document = new DocumentPackageHelper(source, true))
            {
                document.Package.CreatePart(part, "text/xml");
                document.Save(copy);
                // Nothing listens on a freshly freed port, so the upload fails and the
                // WebException reaches the caller.
                Assert.Throws<WebException>(() => document.Save($"http://127.0.0.1:{FreePort()}/label.docx"));
            }

            // Reopened read-only to show the part added through the helper reached the saved copy.
            using (var package = Package.Open(copy, FileMode.Open, FileAccess.Read))
            {
                Assert.True(package.PartExists(part));
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port; stopping releases it for the test to use.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}

using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using RemoteObjLib;
using Xunit;

namespace RemoteObjLib.Tests
{
    public class RemoteObjLibTests
    {
        [Fact]
        public void NodesMatchOnKindAndNameIgnoringCase()
        {
            // Equality depends only on the second argument and the name without case; the other
            // numbers are ignored.
            var a = new RmtRepoNodeSharePoint("Docs/Report.DOCX", 1, 10, 5, 1);
            var b = new RmtRepoNodeSharePoint("docs/report.docx", 1, 99, 7, 3);
            Assert.Equal(a, b);
            // Equal nodes must hash alike, so the hash also ignores case in the name.
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.NotEqual(a, new RmtRepoNodeSharePoint("docs/report.docx", 2));
        }

        [Fact]
        public void CookieAwareWebClientKeepsTheSessionCookie()
        {
            // Port 0 lets the OS choose a free port, which is released for HttpListener; another
            // process could take it in between.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string prefix = $"http://127.0.0.1:{port}/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                string secondCookie = null;
                var server = Task.Run(() =>
                {
                    var first = listener.GetContext();
                    first.Response.Headers.Add("Set-Cookie", "session=abc; Path=/");
                    first.Response.Close();
                    var second = listener.GetContext();
                    secondCookie = second.Request.Headers["Cookie"];
                    second.Response.Close();
                });
                using (var client = new CookieAwareWebClient(10))
                {
                    client.DownloadString(prefix + "login");
                    client.DownloadString(prefix + "data");
                }
                // Wait returns false on timeout rather than throwing, and the assertion then fails
                // on a null cookie.
                server.Wait(10000);
                Assert.Equal("session=abc", secondCookie);
            }
        }
    }
}

// Stand-in for the agent's local HTTPS service (https://localhost:<port>/api/v1/general/...):
// ActiveWindowInfo, PrintWatermarkInfo and UserClassificationEvent take multipart form data (Sid,
// AppId, JsonContent); each post is recorded with its parts and answered 200 OK. The certificate
// is self-signed for CN=localhost, made on first use with Mono.Security and kept (with its key)
// under the user's application-data folder; it is added to the user's mono trust store, because
// mono's HttpClient checks the chain whatever callback the add-in sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace ClassifierAgent
{
    public partial class Agent
    {
        private TcpListener listener;
        private Thread httpsThread;
        private X509Certificate2 certificate;

        // The request the agent makes to itself at start; it is answered but not recorded.
        private const string WarmUpPath = "/warm-up";

        private void StartHttps()
        {
            certificate = LocalhostCertificate();
            listener = new TcpListener(IPAddress.Loopback, HttpsPort);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            httpsThread = new Thread(Serve) { IsBackground = true, Name = "ClassifierAgent https" };
            httpsThread.Start();
            // The real agent answers at once, and the add-ins give a post 200 ms. Mono's TLS code takes
            // longer than that on a process's first connection, so the agent makes one request to itself
            // through HttpClient (the same certificate and trust as the add-ins' posts) before they post.
            try
            {
                using (HttpClient client = new HttpClient())
                    client.GetAsync("https://localhost:" + HttpsPort + WarmUpPath).Wait(10000);
            }
            catch (Exception) { }   // the add-ins' posts still reach the listener, only slower
        }

        private void StopHttps()
        {
            if (listener != null) { listener.Stop(); listener = null; }
        }

        private void Serve()
        {
            while (running && listener != null)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(client));
            }
        }

        private void Answer(TcpClient client)
        {
            try
            {
                using (client)
                using (SslStream ssl = new SslStream(client.GetStream(), false))
                {
                    ssl.AuthenticateAsServer(certificate, false, System.Security.Authentication.SslProtocols.Tls12 | System.Security.Authentication.SslProtocols.Tls11 | System.Security.Authentication.SslProtocols.Tls, false);
                    string requestLine = ReadLine(ssl);
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    string line;
                    while (!string.IsNullOrEmpty(line = ReadLine(ssl)))
                    {
                        int c = line.IndexOf(':');
                        if (c > 0) headers[line.Substring(0, c).Trim()] = line.Substring(c + 1).Trim();
                    }
                    byte[] body = new byte[0];
                    string len;
                    if (headers.TryGetValue("Content-Length", out len))
                    {
                        body = new byte[int.Parse(len)];
                        int read = 0;
                        while (read < body.Length)
                        {
                            int n = ssl.Read(body, read, body.Length - read);
                            if (n <= 0) break;
                            read += n;
                        }
                    }
                    string[] rl = (requestLine ?? "").Split(' ');
                    AgentRecord r = new AgentRecord { Kind = "https", Name = rl.Length > 1 ? rl[1] : requestLine };
                    string type;
                    if (headers.TryGetValue("Content-Type", out type)) ParseMultipart(type, body, r.Parts);
                    if (r.Name != WarmUpPath) Record(r);
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    ssl.Write(reply, 0, reply.Length);
                    ssl.Flush();
                }
            }
            catch (Exception ex)
            {
                Record(new AgentRecord { Kind = "https-failed", Name = ex.GetBaseException().Message });
            }
        }

        private static string ReadLine(Stream s)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) >= 0)
            {
                if (b == '\n') break;
                if (b != '\r') sb.Append((char)b);
            }
            return b < 0 && sb.Length == 0 ? null : sb.ToString();
        }

        /// <summary>multipart/form-data: each part's name and its content as UTF-8 text.</summary>
        private static void ParseMultipart(string contentType, byte[] body, Dictionary<string, string> parts)
        {
            int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (b < 0) { parts["body"] = Encoding.UTF8.GetString(body); return; }
            string boundary = "--" + contentType.Substring(b + 9).Trim('"');
            string text = Encoding.UTF8.GetString(body);
            foreach (string chunk in text.Split(new[] { boundary }, StringSplitOptions.None))
            {
                int headerEnd = chunk.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd < 0) continue;
                string head = chunk.Substring(0, headerEnd);
                string content = chunk.Substring(headerEnd + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                int n = head.IndexOf("name=", StringComparison.OrdinalIgnoreCase);
                if (n < 0) continue;
                string name = head.Substring(n + 5).Split(';', '\r', '\n')[0].Trim('"');
                parts[name] = content;
            }
        }

        /// <summary>The agent's certificate for CN=localhost, made once and trusted for mono's TLS.</summary>
        public static X509Certificate2 LocalhostCertificate()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ClassifierAgent");
            string pfx = Path.Combine(dir, "localhost.pfx");
            const string password = "localhost";
            if (File.Exists(pfx))
            {
                try { return new X509Certificate2(File.ReadAllBytes(pfx), password); }
                catch (Exception) { File.Delete(pfx); }   // unreadable: made anew below
            }
            Directory.CreateDirectory(dir);
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048);
            // The store files a trusted certificate under its subject's hash, so each certificate
            // gets a subject of its own (the host name is still CN=localhost).
            string subject = "CN=localhost, OU=ClassifierAgent " + Guid.NewGuid().ToString("N");
            Mono.Security.X509.X509CertificateBuilder builder = new Mono.Security.X509.X509CertificateBuilder(3)
            {
                SerialNumber = Guid.NewGuid().ToByteArray(),
                IssuerName = subject,
                SubjectName = subject,
                NotBefore = DateTime.UtcNow.AddDays(-1),
                NotAfter = DateTime.UtcNow.AddYears(10),
                SubjectPublicKey = rsa,
                Hash = "SHA256"
            };
            byte[] der = builder.Sign(rsa);
            Mono.Security.X509.PKCS12 p12 = new Mono.Security.X509.PKCS12 { Password = password };
            p12.AddCertificate(new Mono.Security.X509.X509Certificate(der));
            p12.AddPkcs8ShroudedKeyBag(rsa);
            byte[] bytes = p12.GetBytes();
            Mono.Security.X509.X509StoreManager.NewCurrentUser.TrustedRoot.Import(new Mono.Security.X509.X509Certificate(der));
            // Written aside and moved in, so an agent starting at the same time never reads half a file.
            string temp = pfx + "." + Guid.NewGuid().ToString("N");
            File.WriteAllBytes(temp, bytes);
            try { File.Move(temp, pfx); }
            catch (IOException) { File.Delete(temp); }   // another agent made it first; both are trusted
            return new X509Certificate2(bytes, password);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Xml.Linq;
using ClassifierAgent;
using ClassifierDialogs;
using OfficeHost;

namespace LorreRex.Tests
{
    /// <summary>
    /// One OfficeHost session of Word with 014's add-in, started as the program starts it, with a
    /// sample policy whose fields a test may change; documents go to a fresh folder.
    /// </summary>
    internal sealed class WordRun : IDisposable
    {
        public readonly Session Session;
        public readonly WordDriver Driver = new WordDriver();
        public readonly StringWriter Out = new StringWriter();
        private readonly int dialogsBefore;
        private readonly string log;
        private readonly long logStart;
        private static int runs;

        /// <summary>fields: "name=value" for uint32 fields, or "-element" to drop a settings element (e.g. "-dlp").</summary>
        public WordRun(string sample = "word.policy.xml", params string[] fields)
        {
            string baseDir = Path.GetDirectoryName(typeof(WordRun).Assembly.Location);
            XElement policy = XElement.Load(Path.Combine(baseDir, sample));
            // Each run has its own agent port: mono keeps a connection slot per endpoint for every
            // post the add-in cancels after 200 ms, which would starve later runs on the same one.
            policy.Elements("uint32").Single(e => (string)e.Attribute("name") == "serverPort").Value = (47140 + runs++).ToString();
            foreach (string f in fields)
            {
                if (f.StartsWith("-"))
                {
                    foreach (XElement e in policy.Descendants(f.Substring(1)).ToList()) e.Remove();
                    continue;
                }
                string[] kv = f.Split(new[] { '=' }, 2);
                XElement u = policy.Elements("uint32").FirstOrDefault(e => (string)e.Attribute("name") == kv[0]);
                if (u != null) u.Value = kv[1];
                else policy.Descendants(kv[0]).Single().Value = kv[1];
            }
            policy.Save(Path.Combine(baseDir, "test-word.policy.xml"));
            Driver.PolicySample = "test-word.policy.xml";

            HostContext ctx = new HostContext { Out = Out, Scripted = true, HostDirectory = baseDir };
            ctx.WorkDirectory = Path.Combine(Path.GetTempPath(), "lorrerex-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ctx.WorkDirectory);
            lock (UserDialogs.Asked) dialogsBefore = UserDialogs.Asked.Count;
            // The DEBUG marker makes the add-in log each event parcel it writes.
            System.IO.File.WriteAllText(Path.Combine(baseDir, "DEBUG"), "");
            log = Path.Combine(baseDir, "LorreRex.log");
            logStart = System.IO.File.Exists(log) ? new FileInfo(log).Length : 0;
            // Office runs one module per process; the module's Dispose disposes its process-wide
            // HttpClient. Each run here starts as a fresh process would: with a new client.
            if (runs > 1)
                typeof(LorreRex.AddinModule).GetField("mHttpClient", BindingFlags.NonPublic | BindingFlags.Static)
                    .SetValue(null, new HttpClient() { Timeout = TimeSpan.FromMinutes(5) });
            Session = new Session(Driver, ctx);
            try
            {
                Session.Start();
            }
            catch
            {
                Session.Stop();
                throw;
            }
        }

        public HostContext Ctx { get { return Session.Ctx; } }

        public WordRun Run(params string[] lines)
        {
            foreach (string l in lines) Session.Execute(l);
            return this;
        }

        public List<string> State { get { return Driver.Describe(Ctx); } }

        public bool Has(string start) { return State.Any(l => l.StartsWith(start)); }

        public string Line(string start) { return State.FirstOrDefault(l => l.StartsWith(start)) ?? string.Empty; }

        public List<DialogRequest> Dialogs
        {
            get { lock (UserDialogs.Asked) return UserDialogs.Asked.Skip(dialogsBefore).ToList(); }
        }

        public List<AgentRecord> Records(string kind)
        {
            lock (Ctx.Agent.Records) return Ctx.Agent.Records.Where(r => r.Kind == kind).ToList();
        }

        /// <summary>Whether the agent received (or receives within 3 s: it polls its folder) a matching record.</summary>
        public bool Received(string kind, Func<AgentRecord, bool> match)
        {
            DateTime end = DateTime.Now.AddSeconds(3);
            while (true)
            {
                if (Records(kind).Any(match)) return true;
                if (DateTime.Now > end) return false;
                System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>Whether the add-in wrote, during this run, an event parcel whose NUL-separated fields match.</summary>
        public bool EventSent(Func<string[], bool> match)
        {
            const string marker = "SendClassificationEvent: event sent '";
            string written;
            using (FileStream fs = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                fs.Seek(logStart, SeekOrigin.Begin);
                written = new StreamReader(fs).ReadToEnd();
            }
            return written.Split(new[] { marker }, StringSplitOptions.None).Skip(1).Any(p => match(p.Split('\0')));
        }

        public string File(string name) { return Path.Combine(Ctx.WorkDirectory, name); }

        public void Dispose()
        {
            Session.Stop();
            try { Directory.Delete(Ctx.WorkDirectory, true); } catch (Exception) { }
        }
    }
}

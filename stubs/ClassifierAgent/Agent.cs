// Stand-in for the classifier's local agent (a Windows service the add-ins talk to). It does the
// agent's part of the add-ins' protocols and nothing more:
//  - request files: it watches the requests directory; for an inspection request (host tag "ppt",
//    "xls", "wrd", ...: int32 length, then UTF-16LE NUL-ended fields host, "", response path, signal
//    path, current label, originator, document path, URL, properties) it writes the signal file
//    (int32 timeout in seconds), the response file (an empty first line: "no change") and the
//    second signal "<signal>-2"; an event parcel (second field "FCE") is recorded. Host-specific
//    layouts (Outlook's "olk") are added in Agent.<Host>.cs through the Register<Host> partial methods.
//  - HTTPS on localhost (AgentHttps.cs): the posts are recorded and answered 200.
// Every request is kept in Records and reported through Received, so OfficeHost and tests can show it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace ClassifierAgent
{
    /// <summary>One thing the agent received: a request file or an HTTPS post.</summary>
    public class AgentRecord
    {
        public string Kind;          // "inspection", "event", "https", "vanished", ...
        public string Name;          // request file name, or the HTTPS path
        public List<string> Fields = new List<string>();
        public Dictionary<string, string> Parts = new Dictionary<string, string>();

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(Kind + " " + Name);
            foreach (KeyValuePair<string, string> p in Parts) sb.Append(" " + p.Key + "=" + p.Value);
            if (Fields.Count > 0) sb.Append(" [" + string.Join("|", Fields.ToArray()) + "]");
            return sb.ToString();
        }
    }

    /// <summary>A request file as read: its name, path and NUL-separated fields.</summary>
    public class AgentRequest
    {
        public string Path;
        public string Name;
        public List<string> Fields;
    }

    public partial class Agent : IDisposable
    {
        private readonly Dictionary<string, Action<AgentRequest>> handlers = new Dictionary<string, Action<AgentRequest>>();
        private readonly HashSet<string> seen = new HashSet<string>();
        private Thread watcher;
        private FileSystemWatcher notifier;
        private volatile bool running;

        /// <summary>Seconds written into the first signal file: how long the add-in waits for the answer.</summary>
        public int AnswerTimeout = 30;

        public Agent(string requestsDirectory, int httpsPort)
        {
            RequestsDirectory = requestsDirectory;
            HttpsPort = httpsPort;
            foreach (string host in new[] { "ppt", "xls", "wrd", "doc" }) handlers[host] = AnswerInspection;
            RegisterExcel();
            RegisterWord();
            RegisterOutlook();
        }

        partial void RegisterExcel();
        partial void RegisterWord();
        partial void RegisterOutlook();

        /// <summary>Adds or replaces the handler for requests whose first field is host.</summary>
        public void Handle(string host, Action<AgentRequest> handler) { handlers[host] = handler; }

        public string RequestsDirectory { get; private set; }
        public int HttpsPort { get; private set; }

        public readonly List<AgentRecord> Records = new List<AgentRecord>();

        public event Action<AgentRecord> Received;

        public void Record(AgentRecord r)
        {
            lock (Records) Records.Add(r);
            Action<AgentRecord> h = Received;
            if (h != null) h(r);
        }

        /// <summary>Starts watching the requests directory and, when HttpsPort is not 0, the HTTPS listener.</summary>
        public void Start()
        {
            Directory.CreateDirectory(RequestsDirectory);
            foreach (string f in Directory.GetFiles(RequestsDirectory)) seen.Add(f);
            running = true;
            // Notification catches a parcel as soon as it is written; the polling thread catches
            // whatever a notification missed.
            notifier = new FileSystemWatcher(RequestsDirectory) { NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite };
            notifier.Created += (s, e) => Seen(e.FullPath);
            notifier.Changed += (s, e) => Seen(e.FullPath);
            notifier.EnableRaisingEvents = true;
            watcher = new Thread(Watch) { IsBackground = true, Name = "ClassifierAgent requests" };
            watcher.Start();
            if (HttpsPort != 0) StartHttps();
        }

        public void Dispose()
        {
            running = false;
            if (notifier != null) { notifier.EnableRaisingEvents = false; notifier.Dispose(); notifier = null; }
            StopHttps();
            if (watcher != null) watcher.Join(1000);
        }

        private void Watch()
        {
            while (running)
            {
                try
                {
                    if (Directory.Exists(RequestsDirectory))
                    {
                        foreach (string f in Directory.GetFiles(RequestsDirectory)) Seen(f);
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("ClassifierAgent: " + ex.Message);
                }
                Thread.Sleep(50);
            }
        }

        private void Seen(string path)
        {
            lock (seen)
            {
                if (!running || seen.Contains(path)) return;
                seen.Add(path);
            }
            try { Take(path); }
            catch (Exception ex) { Console.Error.WriteLine("ClassifierAgent: " + ex.Message); }
        }

        /// <summary>Reads one request file: int32 total length (counting itself), then UTF-16LE NUL-ended fields.</summary>
        public static List<string> ReadFields(string path)
        {
            byte[] bytes = null;
            for (int i = 0; i < 10 && bytes == null; i++)
            {
                try
                {
                    byte[] b = File.ReadAllBytes(path);
                    if (b.Length >= 4 && BitConverter.ToInt32(b, 0) == b.Length) bytes = b;
                    else Thread.Sleep(50);   // still being written
                }
                catch (IOException) { Thread.Sleep(50); }
            }
            if (bytes == null) return null;
            string text = Encoding.Unicode.GetString(bytes, 4, bytes.Length - 4);
            List<string> fields = new List<string>(text.Split('\0'));
            if (fields.Count > 0 && fields[fields.Count - 1].Length == 0) fields.RemoveAt(fields.Count - 1);
            return fields;
        }

        private void Take(string path)
        {
            List<string> fields = File.Exists(path) ? ReadFields(path) : null;
            if (fields == null)
            {
                Record(new AgentRecord { Kind = "vanished", Name = Path.GetFileName(path) + " (deleted before the agent could read it)" });
                return;
            }
            AgentRequest request = new AgentRequest { Path = path, Name = Path.GetFileName(path), Fields = fields };
            if (fields.Count > 1 && fields[1] == "FCE")
            {
                Record(new AgentRecord { Kind = "event", Name = request.Name, Fields = fields });
                TryDelete(path);
                return;
            }
            Action<AgentRequest> handler;
            if (fields.Count > 0 && handlers.TryGetValue(fields[0], out handler)) handler(request);
            else Record(new AgentRecord { Kind = "unknown", Name = request.Name, Fields = fields });
        }

        /// <summary>The answer for Office documents: first signal with the timeout, an empty response ("no change"), second signal.</summary>
        private void AnswerInspection(AgentRequest r)
        {
            Record(new AgentRecord { Kind = "inspection", Name = r.Name, Fields = r.Fields });
            if (r.Fields.Count < 4) return;
            string response = r.Fields[2], signal = r.Fields[3];
            try
            {
                File.WriteAllBytes(signal, BitConverter.GetBytes(AnswerTimeout));
                File.WriteAllText(response, Environment.NewLine);
                File.WriteAllBytes(signal + "-2", new byte[0]);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("ClassifierAgent: cannot answer " + r.Name + ": " + ex.Message);
            }
            TryDelete(r.Path);
        }

        public static void TryDelete(string path)
        {
            try { File.Delete(path); } catch (Exception) { }
        }
    }
}

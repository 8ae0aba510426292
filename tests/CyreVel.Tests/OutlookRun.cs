using OfficeHost.Tests;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using ClassifierDialogs;
using OfficeHost;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CyreVel.Tests
{
    /// <summary>
    /// One run of Outlook with the add-in, started as OfficeHost starts it (Session with the Outlook
    /// driver), on a policy made from the sample, in a fresh folder. Everything runs on one STA
    /// thread, as Outlook runs an add-in (WinForms timers and forms need it).
    /// </summary>
    internal sealed class OutlookRun : IDisposable
    {
        public readonly Session Session;
        public readonly OutlookDriver Driver = new OutlookDriver();
        public readonly StringWriter Out = new StringWriter();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "cyrevel-" + Guid.NewGuid().ToString("N"));
        private readonly int dialogsBefore;

        public OutlookRun(Action<XElement> policy = null)
        {
            // The agent makes (and trusts) its localhost certificate on first use; made here, before
            // the add-in's first post, which it cancels after 200 ms.
            ClassifierAgent.Agent.LocalhostCertificate();
            Directory.CreateDirectory(Dir);
            XElement sample = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "outlook.policy.xml"));
            Field(sample, "serverPort", (uint)UiThread.FreePort());
            if (policy != null) policy(sample);
            Driver.PolicySample = Path.Combine(Dir, "policy.xml");
            sample.Save(Driver.PolicySample);
            lock (UserDialogs.Asked) dialogsBefore = UserDialogs.Asked.Count;
            HostContext ctx = new HostContext { Out = Out, Scripted = true, WorkDirectory = Dir };
            Session = new Session(Driver, ctx);
            Ui(() => Session.Start());
        }

        /// <summary>Runs OfficeHost commands, one a line.</summary>
        public void Do(params string[] lines)
        {
            Ui(() => { foreach (string l in lines) Session.Execute(l); });
        }

        public Outlook.Application App { get { return Driver.OutlookApplication; } }

        public Outlook.OutlookItem Open { get { return (Outlook.OutlookItem)App.ActiveInspector().CurrentItem; } }

        /// <summary>The last item of a default folder.</summary>
        public Outlook.OutlookItem Last(Outlook.OlDefaultFolders folder)
        {
            Outlook.Items items = App.Session.GetDefaultFolder(folder).Items;
            return items.Count == 0 ? null : (Outlook.OutlookItem)items[items.Count];
        }

        public Outlook.OutlookItem LastSent { get { return Last(Outlook.OlDefaultFolders.olFolderSentMail); } }

        /// <summary>The label the add-in stored on the item (the mln/mlv XML of its Classification property), or null.</summary>
        public static string Label(Outlook.OutlookItem item)
        {
            Outlook.UserProperty p = item.UserProperties.Find("Classification");
            return p == null ? null : Unpack(Convert.ToString(p.Value));
        }

        /// <summary>The label in an internet header of the item, or null.</summary>
        public static string HeaderLabel(Outlook.OutlookItem item, string header = "x-elvedor-classification")
        {
            object v = item.PropertyAccessor.All.Where(p => p.Key.EndsWith("/" + header)).Select(p => p.Value).FirstOrDefault();
            return v == null ? null : Unpack(Convert.ToString(v));
        }

        private static string Unpack(string packed)
        {
            XElement x = XElement.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(packed)));
            return (string)x.Element("mlv");
        }

        /// <summary>The dialogs asked during this run.</summary>
        public List<DialogRequest> Dialogs
        {
            get { lock (UserDialogs.Asked) return UserDialogs.Asked.Skip(dialogsBefore).ToList(); }
        }

        public List<ClassifierAgent.AgentRecord> AgentRecords
        {
            get { lock (Session.Ctx.Agent.Records) return Session.Ctx.Agent.Records.ToList(); }
        }

        /// <summary>
        /// Waits up to 5 s for the agent's records to satisfy <paramref name="done"/>: the agent learns of
        /// event parcels, and of posts that the add-in stopped waiting for, on its own threads.
        /// </summary>
        public void AwaitAgent(Func<List<ClassifierAgent.AgentRecord>, bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done(AgentRecords) && DateTime.Now < end) Thread.Sleep(50);
        }

        public void Answer(params string[] answers)
        {
            foreach (string a in answers) Session.Ctx.Answers.Enqueue(a);
        }

        public string Path_(string name) { return Path.Combine(Dir, name); }

        /// <summary>
        /// Writes a Word document as another user's Word would (the Word stand-in), with the label in
        /// its custom XML part when one is given. The file is the stand-in's XML itself: the dialog
        /// helper reads the label from the file's bytes, and mono deflates the stand-in's ZIP entry.
        /// </summary>
        public string MakeDocument(string name, string label)
        {
            Microsoft.Office.Interop.Word.Document doc = new Microsoft.Office.Interop.Word.Application().Documents.Add();
            if (label != null)
                doc.CustomXMLParts.Add("<ELVEDORClassification><attrValue>" + label + "</attrValue></ELVEDORClassification>");
            string package = Path_(name + ".zip");
            doc.SaveAs2(package);
            using (System.IO.Compression.ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(package))
            using (Stream entry = zip.Entries[0].Open())
            using (FileStream file = File.Create(Path_(name)))
                entry.CopyTo(file);
            return Path_(name);
        }

        public static void Field(XElement policy, string name, uint value)
        {
            policy.Elements("uint32").First(e => (string)e.Attribute("name") == name).Value = value.ToString();
        }

        public static XElement Settings(XElement policy)
        {
            return policy.Descendants("ELVEDORClassification").First();
        }

        public void Dispose()
        {
            Ui(() =>
            {
                // Outlook's shut-down notice, so the module's timers stop.
                Array custom = new object[0];
                Session.Ctx.Module.OnBeginShutdown(ref custom);
                UserDialogs.Register(null);
                UserDialogs.SetForegroundWindow(null);
            });
            Session.Ctx.Agent.Dispose();
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }

        // ---------------------------------------------------------------- the UI thread
        private static readonly UiThread uiThread = new UiThread("Outlook", TimeSpan.FromSeconds(60));

        public static void Ui(Action action)
        {
            uiThread.Run(action);
        }
    }
}

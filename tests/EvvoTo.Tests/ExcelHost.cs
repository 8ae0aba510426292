using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using AddinExpress.MSO;
using ClassifierAgent;
using ClassifierDialogs;
using EvvoTo;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EvvoTo.Tests
{
    /// <summary>The add-in's binary policy file (the field order ApplySettings reads), built from plain values.</summary>
    internal class TestPolicy
    {
        /// <summary>
        /// These defaults give a policy where labels are offered, forced and justified on
        /// downgrade, with no owner-only rule.
        /// </summary>
        public uint Integration = 1, Adhoc = 1, AllowOverride = 1, AllowOverrideOpt = 0, ForceJustify = 1, ForceJustifyOpt = 1, OwnerOnly = 0;
        public bool Force = true, Dlp = true, ForceCorrect;
        public string HeaderText = "%CLASSIFICATION_LABEL%";
        /// <summary>A picture watermark from WatermarkImages/&lt;file&gt; instead of the text one.</summary>
        public string WatermarkImage;

        /// <summary>
        /// The order of the values sets the menu order. Each label's color becomes the header font
        /// colour.
        /// </summary>
        public const string Config =
            "<ClassificationCfg><LabelName>Classification</LabelName>" +
            "<value><name>Secret</name><text>SECRET</text><color>C00000</color></value>" +
            "<value><name>Confidential</name><text>CONFIDENTIAL</text><color>E07000</color></value>" +
            "<value><name>Internal</name><text>INTERNAL</text><color>0070C0</color></value>" +
            "<value><name>Public</name><text>PUBLIC</text><color>00A000</color></value></ClassificationCfg>";

        private string Stamps(bool eventReport)
        {
            // Only the adhoc and force stamp sets report events. The dlp set is built without
            // eventReport.
            return (eventReport ? "<eventReport/>" : "") +
                "<hdr><align>center</align><r><fontName>Arial</fontName><fontSize>10</fontSize><fontColor>000000</fontColor><text>" + HeaderText + "</text></r></hdr>" +
                "<ftr><align>right</align><r><fontName>Arial</fontName><fontSize>8</fontSize><fontColor>000000</fontColor><text>Classified by %USER_NAME% on %TIMESTAMP%</text></r></ftr>";
        }

        public string Settings()
        {
            // The userName here is what the tests expect in ClassifiedBy and in the label part.
            return "<ELVEDORClassification><customPropName>Classification</customPropName><userName>WORKGROUP\\user</userName>" +
                "<computerName>OFFICEHOST</computerName><scanningBarDelay>5</scanningBarDelay>" + (ForceCorrect ? "<forceCorrect/>" : "") +
                "<adhoc>" + Stamps(true) + "</adhoc>" +
                (Force ? "<force>" + Stamps(true) + "</force>" : "") +
                (Dlp ? "<dlp>" + Stamps(false) + "</dlp>" : "") +
                (WatermarkImage != null ? "<wm><image/><file>" + WatermarkImage + "</file><width>120</width><height>60</height></wm>"
                    : "<wm><fontName>Arial</fontName><fontSize>40</fontSize><fontColor>C0C0C0</fontColor><text>%CLASSIFICATION_LABEL%</text></wm>") +
                "<pane><classified><r><fontName>Arial</fontName><fontSize>12</fontSize><text>This workbook is %CLASSIFICATION_LABEL%</text></r></classified>" +
                "<unclassified><r><fontName>Arial</fontName><fontSize>12</fontSize><text>This workbook is %CLASSIFICATION_LABEL%</text></r></unclassified></pane>" +
                "</ELVEDORClassification>";
        }

        public byte[] Build(int port)
        {
            MemoryStream body = new MemoryStream();
            // There are eleven uint32 fields, written in the machine's byte order. The port is the
            // sixth, at byte offset 20.
            foreach (uint v in new uint[] { Integration, 0, Adhoc, 0, 0, (uint)port, AllowOverride, AllowOverrideOpt, ForceJustify, ForceJustifyOpt, OwnerOnly })
                body.Write(BitConverter.GetBytes(v), 0, 4);
            foreach (string xml in new[] { Config, Settings() })
            {
                byte[] b = Encoding.UTF8.GetBytes(xml);
                // Each XML block is preceded by its length in UTF-8 bytes, not in characters.
                body.Write(BitConverter.GetBytes(b.Length), 0, 4);
                body.Write(b, 0, b.Length);
            }
            // The leading total counts its own 4 bytes. For example, 44 bytes of fields plus two
            // blocks of 4 + 100 and 4 + 200 bytes give 352 bytes, so 356 is written.
            byte[] all = new byte[4 + body.Length];
            BitConverter.GetBytes(all.Length).CopyTo(all, 0);
            body.ToArray().CopyTo(all, 4);
            return all;
        }
    }

    /// <summary>
    /// Starts EvvoTo as OfficeHost does: the Excel stand-in, the policy where the add-in reads
    /// it, the agent stand-in, the user (queued answers) and the module connected to Excel; then
    /// does what Office does after each user action (posted messages, task panes, timers).
    /// </summary>
    internal sealed class ExcelHost : IDisposable
    {
        public static string AddinDirectory { get { return Path.GetDirectoryName(typeof(AddinModule).Assembly.Location); } }
        public static string PolicyPath { get { return AddinDirectory + "\\" + "ClassifierExcel.cfg"; } }

        public readonly Excel.Application App = new Excel.Application();
        public readonly Agent Agent;
        public readonly AddinModule Module;
        public readonly int Port;
        public readonly string WorkDirectory = Path.Combine(Path.GetTempPath(), "evvoto-tests-" + Guid.NewGuid().ToString("N"));
        public readonly Queue<string> Answers = new Queue<string>();
        public readonly List<DialogRequest> Asked = new List<DialogRequest>();
        private readonly long logStart;
        private Excel.Window shownFor;

        public ExcelHost(TestPolicy policy)
        {
            Directory.CreateDirectory(WorkDirectory);
            File.WriteAllText(Path.Combine(AddinDirectory, "DEBUG"), string.Empty);
            string log = Path.Combine(AddinDirectory, "EvvoTo.log");
            // The log file outlives each test. Its length now marks where this run's lines start
            // for Log().
            logStart = File.Exists(log) ? new FileInfo(log).Length : 0;
            // Binding port 0 makes the system choose a free port. The listener is stopped so the
            // agent can bind it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // Written before the module connects, because the add-in reads the policy on start.
            File.WriteAllBytes(PolicyPath, policy.Build(Port));
            string watermark = Path.Combine(AddinDirectory, "Watermark");
            Directory.CreateDirectory(watermark);
            File.WriteAllText(Path.Combine(watermark, "ScreenWatermark.signal"), string.Empty);
            File.WriteAllText(Path.Combine(watermark, "PrintWatermark.signal"), string.Empty);
            Agent = new Agent(Path.Combine(AddinDirectory, "Requests"), Port);
            Agent.Start();
            // An unscripted save-changes prompt answers no.
            App.AskSaveChanges = wb => Next("no");
            App.AskSaveAsPath = wb =>
            {
                // A null path means the save-as was cancelled.
                string a = Next("cancel");
                return a == "cancel" ? null : Path.Combine(WorkDirectory, a);
            };
            // Registered before the module is made, so even its first dialog reaches the queued
            // answers.
            UserDialogs.Register(Answer);
            Module = new AddinModule();
            Module.ConnectToHost(App);
            Settle();
        }

        /// <summary>
        /// An empty queue gives the default, so a dialog nobody planned for ends in cancel or no.
        /// </summary>
        private string Next(string otherwise) { return Answers.Count > 0 ? Answers.Dequeue() : otherwise; }

        private DialogAnswer Answer(DialogRequest r)
        {
            lock (Asked) Asked.Add(r);
            string text = Next("cancel");
            bool cancel = text == "cancel";
            switch (r.Function)
            {
                case "SelectFileClassification":
                    // The answer is the index of the text in the first field list. Text not in the
                    // list gives -1, the same as a cancel.
                    return new DialogAnswer(cancel ? -1 : r.Fields(0).IndexOf(text));
                case "GetOverrideClassifyJustification":
                    // 1 cancels, and 0 comes back with the typed justification.
                    return cancel ? new DialogAnswer(1) : new DialogAnswer(0, text);
                case "MessageBox":
                    // The answer is parsed without regard to case, such as "No" or "yes". Text
                    // that names no DialogResult throws ArgumentException.
                    return new DialogAnswer((int)(DialogResult)Enum.Parse(typeof(DialogResult), cancel ? "Cancel" : text, true));
                default:
                    return new DialogAnswer(0);
            }
        }

        /// <summary>What Office does after a user action: posted messages, panes of a new front window, pending UI events.</summary>
        public void Settle()
        {
            Module.ProcessMessages();
            // Panes are shown once for each new front window, not on every settle.
            if (App.ActiveWindow != null && App.ActiveWindow != shownFor)
            {
                shownFor = App.ActiveWindow;
                foreach (ADXTaskPanesManagerBase m in Module.GetComponents<ADXTaskPanesManagerBase>()) m.ShowPanes(shownFor);
            }
            // This runs pending WinForms messages such as timer ticks and form events.
            Application.DoEvents();
        }

        /// <summary>Lets the add-in's timers and the agent run for a while.</summary>
        public void Pump(double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                Settle();
                Thread.Sleep(20);
            }
        }

        public string InWork(string name) { return System.IO.Path.Combine(WorkDirectory, name); }

        public Excel.Workbook NewWorkbook(string text = "Hello")
        {
            Excel.Workbook wb = App.Workbooks.Add();
            App.ActiveCell.Value = text;
            Settle();
            return wb;
        }

        public ADXRibbonMenu Menu { get { return Module.GetComponents<ADXRibbonMenu>().First(); } }

        /// <summary>The user opens the Classification menu: its captions.</summary>
        public List<string> OpenMenu() { return Menu.Open(App.ActiveWindow).Select(c => c.Caption).ToList(); }

        public void Click(string caption)
        {
            // First throws when no button has that caption, for example when it is not offered.
            Menu.Open(App.ActiveWindow).OfType<ADXRibbonButton>().First(b => b.Caption == caption).Click(App.ActiveWindow);
            Settle();
        }

        public bool Command(string idMso)
        {
            bool done = Module.GetComponents<ADXRibbonCommand>().First(c => c.IdMso == idMso).Execute(App.ActiveWindow);
            Settle();
            return done;
        }

        public bool Save(Excel.Workbook wb, string path = null, bool saveAs = false)
        {
            bool done = App.UserSave(wb, path == null ? null : InWork(path), saveAs);
            Settle();
            return done;
        }

        public List<AgentRecord> Records(string kind)
        {
            lock (Agent.Records) return Agent.Records.Where(r => r.Kind == kind).ToList();
        }

        /// <summary>Waits up to a few seconds for the agent to record a request of that kind.</summary>
        public AgentRecord WaitFor(string kind, string name = "")
        {
            // This makes 100 tries of 0.05 s each, about 5 s plus settle time. It gives null on
            // timeout, and the default empty name matches every record.
            for (int i = 0; i < 100; i++)
            {
                AgentRecord r = Records(kind).LastOrDefault(x => x.Name.Contains(name));
                if (r != null) return r;
                Pump(0.05);
            }
            return null;
        }

        public List<string> Dialogs(string function)
        {
            lock (Asked) return Asked.Where(r => r.Function == function).Select(r => r.ToString()).ToList();
        }

        /// <summary>The add-in's log written during this run.</summary>
        public string Log()
        {
            // ReadWrite sharing lets the log be read while the add-in keeps it open for writing.
            using (FileStream f = new FileStream(System.IO.Path.Combine(AddinDirectory, "EvvoTo.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                f.Seek(logStart, SeekOrigin.Begin);
                return new StreamReader(f).ReadToEnd();
            }
        }

        public static string Label(Excel.Workbook wb)
        {
            // The add-in's part is the last one that is not built in. No such part gives null, and
            // a part without attrValue throws.
            Microsoft.Office.Core.CustomXMLPart part = wb.CustomXMLParts.Cast<Microsoft.Office.Core.CustomXMLPart>().LastOrDefault(p => !p.BuiltIn);
            return part == null ? null : XElement.Parse(part.XML).Element("attrValue").Value;
        }

        public static string Property(Excel.Workbook wb, string name)
        {
            Microsoft.Office.Core.DocumentProperty p = ((Microsoft.Office.Core.DocumentProperties)wb.CustomDocumentProperties).Find(name);
            // The string cast throws InvalidCastException when the property holds a non-string
            // value.
            return p == null ? null : (string)p.Value;
        }

        public void Dispose()
        {
            Array custom = new object[0];
            Module.Guard(() => Module.OnBeginShutdown(ref custom));
            // Office keeps its one module to the end; this process makes one per test, and the
            // finalizer of an old one would post to an agent that is gone.
            GC.SuppressFinalize(Module);
            UserDialogs.Register(null);
            Agent.Dispose();
            // A failed delete is ignored so it can't fail the test.
            try { Directory.Delete(WorkDirectory, true); } catch (Exception) { }
        }
    }
}

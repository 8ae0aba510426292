using OfficeHost.Tests;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using ClassifierDialogs;
using Microsoft.Office.Core;
using OfficeHost;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace CalroZa.Tests
{
    /// <summary>
    /// One run of PowerPoint with the add-in, started as OfficeHost starts it (Session with the
    /// PowerPoint driver), on a policy made from the sample, in a fresh folder. Everything runs on
    /// one STA thread, as Office runs an add-in (WinForms timers and the message boxes need it).
    /// </summary>
    internal sealed class PowerPointRun : IDisposable
    {
        public readonly Session Session;
        public readonly PowerPointDriver Driver = new PowerPointDriver();
        public readonly StringWriter Out = new StringWriter();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "calroza-" + Guid.NewGuid().ToString("N"));
        private readonly int dialogsBefore;

        public PowerPointRun(Action<XElement> policy = null)
        {
            Directory.CreateDirectory(Dir);
            string baseDir = Path.GetDirectoryName(typeof(PowerPointRun).Assembly.Location);
            XElement sample = XElement.Load(Path.Combine(baseDir, "powerpoint.policy.xml"));
            Field(sample, "serverPort", (uint)UiThread.FreePort());
            if (policy != null) policy(sample);
            Driver.PolicySample = Path.Combine(Dir, "policy.xml");
            sample.Save(Driver.PolicySample);
            lock (UserDialogs.Asked) dialogsBefore = UserDialogs.Asked.Count;
            HostContext ctx = new HostContext { Out = Out, Scripted = true, WorkDirectory = Dir, HostDirectory = baseDir };
            Session = new Session(Driver, ctx);
            Ui(() => Session.Start());
        }

        /// <summary>Runs OfficeHost commands, one a line.</summary>
        public void Do(params string[] lines)
        {
            Ui(() => { foreach (string l in lines) Session.Execute(l); });
        }

        public PowerPoint.Presentation Active { get { return Driver.App.ActivePresentation; } }

        public string Path_(string name) { return Path.Combine(Dir, name); }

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

        /// <summary>The label stored in the presentation's XML part (attrValue), or null.</summary>
        public static string XmlLabel(PowerPoint.Presentation p)
        {
            foreach (CustomXMLPart part in p.CustomXMLParts)
            {
                CustomXMLNode n = part.SelectSingleNode("/ELVEDORClassification/attrValue");
                if (n != null) return n.Text;
            }
            return null;
        }

        public static string Property(PowerPoint.Presentation p, string name)
        {
            DocumentProperty d = p.CustomProperties.Find(name);
            return d == null ? null : Convert.ToString(d.RawValue);
        }

        /// <summary>The texts of the shapes on slide 1.</summary>
        public static List<string> SlideTexts(PowerPoint.Presentation p)
        {
            return p.Slides[1].Shapes.Cast<PowerPoint.Shape>().Select(s => s.Name + "=" + s.TextFrame.TextRange.Text).ToList();
        }

        /// <summary>Writes a presentation file as another user's PowerPoint would, without the add-in.</summary>
        public string MakeFile(string name, Action<PowerPoint.Presentation> fill)
        {
            PowerPoint.Application other = new PowerPoint.Application();
            PowerPoint.Presentation p = other.Presentations.Add();
            fill(p);
            p.SaveAs(Path_(name));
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
                // Office's shut-down notice, so the module's timers stop; the module is not
                // disposed, since its HttpClient is shared by every module of the process.
                Array custom = new object[0];
                Session.Ctx.Module.OnBeginShutdown(ref custom);
                UserDialogs.Register(null);
                UserDialogs.SetForegroundWindow(null);
            });
            Session.Ctx.Agent.Dispose();
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }

        // ---------------------------------------------------------------- the UI thread
        private static readonly UiThread uiThread = new UiThread("PowerPoint", TimeSpan.FromSeconds(40));

        public static void Ui(Action action)
        {
            uiThread.Run(action);
        }
    }
}

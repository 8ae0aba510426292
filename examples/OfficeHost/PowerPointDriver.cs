// OfficeHost's PowerPoint: the PowerPoint stand-in (stubs/Office.PowerPoint) with CalroZa.
// Commands (file names are taken relative to the working directory):
//   new | open <file> | save | saveas <file> | close | print | switch <name> | slide (adds a slide)
//   screen on|off     the agent's screen-watermark signal file (CheckScreenWatermark posts then)
//   printmark on|off  the agent's print-watermark signal file (PresentationPrint posts then)
//   debug on|off      the add-in's DEBUG marker (read when the policy is applied) | log (the add-in's log)
//   inspector         Document Inspector's "remove custom XML data": deletes the presentation's own XML parts
//   policy <sample>   the agent rewrites the policy (e.g. powerpoint-nordato.policy.xml)
// The sample policy is powerpoint.policy.xml next to OfficeHost.exe (see Policy.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using ClassifierDialogs;
using Microsoft.Office.Core;
using OfficeStandIn;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace OfficeHost
{
    public class PowerPointDriver : IHostDriver
    {
        private PowerPoint.Application app;
        private string addinDirectory;

        public string Name { get { return "powerpoint"; } }

        public object Application { get { return app; } }

        /// <summary>The policy sample used; a test may point it elsewhere before Prepare.</summary>
        public string PolicySample;

        /// <summary>Where the add-in reads its policy: its folder's path, a backslash, the file name (one name on Linux).</summary>
        public string PolicyFile { get { return addinDirectory + "\\" + "ClassifierPowerPoint.cfg"; } }

        public string AddinDirectory { get { return addinDirectory; } }

        public string LogFile { get { return Path.Combine(addinDirectory, "CalroZa.log"); } }

        public string ScreenSignal { get { return Path.Combine(addinDirectory, "Watermark", "ScreenWatermark.signal"); } }

        public string PrintSignal { get { return Path.Combine(addinDirectory, "Watermark", "PrintWatermark.signal"); } }

        public PowerPoint.Application App { get { return app; } }

        public void Prepare(HostContext ctx)
        {
            app = new PowerPoint.Application();
            // Policy, log, signal files and Requests all live in the folder of the CalroZa
            // assembly.
            addinDirectory = Path.GetDirectoryName(typeof(CalroZa.AddinModule).Assembly.Location);
            // PolicySample is used as given and is not joined with HostDirectory.
            string sample = PolicySample ?? Path.Combine(ctx.HostDirectory, "powerpoint.policy.xml");
            // Prepare runs before Session.Start creates the module, so the policy file exists
            // before the add-in connects and reads it.
            Policy.Write(sample, PolicyFile);
            // The port comes from the sample rather than from the written binary file.
            ctx.AgentPort = (int)Policy.ReadUInt32(sample, "serverPort");
            // Setting RequestsDirectory is what makes Session.Start create and start the agent.
            ctx.RequestsDirectory = Path.Combine(addinDirectory, "Requests");
            app.AskSaveChanges = p => ctx.AskUser("PowerPoint", new[] { "Do you want to save the changes you made to " + p.Name + "?", "Yes/No/Cancel" });
            app.AskSaveAsPath = p =>
            {
                string answer = ctx.AskUser("PowerPoint", new[] { "Save As: file name for " + p.Name, "a path, or cancel" });
                // "cancel" in any letter case gives null. Any other answer is resolved against the
                // working folder as the Save As path.
                return string.Equals(answer, "cancel", StringComparison.OrdinalIgnoreCase) ? null : ctx.FullPath(answer);
            };
        }

        public ADXAddinModule CreateModule()
        {
            return new CalroZa.AddinModule();
        }

        public IEnumerable<string> Help
        {
            get
            {
                return new[]
                {
                    "new | open <file> | save | saveas <file> | close | print | switch <name> | slide",
                    "screen on|off | printmark on|off | debug on|off | log | inspector | policy <sample>"
                };
            }
        }

        /// <summary>
        /// A missing argument throws IndexOutOfRangeException; Session.Execute catches it and
        /// prints the message. False means the command is not PowerPoint's.
        /// </summary>
        public bool Run(HostContext ctx, string command, string[] args)
        {
            switch (command)
            {
                case "new":
                    app.Presentations.Add();
                    return true;
                case "open":
                    app.Presentations.Open(ctx.FullPath(args[0]));
                    return true;
                case "save":
                    app.ActivePresentation.Save();
                    return true;
                case "saveas":
                    app.ActivePresentation.SaveAs(ctx.FullPath(args[0]));
                    return true;
                case "close":
                    app.ActiveWindow.Close();
                    return true;
                case "print":
                    app.ActivePresentation.PrintOut();
                    return true;
                case "slide":
                    // Index Count + 1 appends the slide after the last one.
                    app.ActivePresentation.Slides.Add(app.ActivePresentation.Slides.Count + 1, PowerPoint.PpSlideLayout.ppLayoutText);
                    return true;
                case "switch":
                    {
                        // Matches the start of the presentation name in any letter case; with
                        // several matches, the first window in Windows order wins.
                        PowerPoint.DocumentWindow w = app.Windows.Cast<PowerPoint.DocumentWindow>().FirstOrDefault(x => x.Presentation.Name.StartsWith(args[0], StringComparison.OrdinalIgnoreCase));
                        if (w == null) throw new InvalidOperationException("no window " + args[0]);
                        w.Activate();
                        return true;
                    }
                case "screen":
                    Signal(ScreenSignal, args);
                    return true;
                case "printmark":
                    Signal(PrintSignal, args);
                    return true;
                case "debug":
                    Signal(Path.Combine(addinDirectory, "DEBUG"), args);
                    return true;
                case "inspector":
                    // ToList takes a copy first, so deleting does not change the collection being
                    // enumerated. Built-in parts stay.
                    foreach (CustomXMLPart part in app.ActivePresentation.CustomXMLParts.Cast<CustomXMLPart>().Where(x => !x.BuiltIn).ToList())
                        part.Delete();
                    return true;
                case "policy":
                    Policy.Rewrite(ctx, args[0], PolicyFile);
                    return true;
                case "log":
                    // With no log file this prints nothing.
                    if (File.Exists(LogFile)) foreach (string l in File.ReadAllLines(LogFile)) ctx.Out.WriteLine("  " + l);
                    return true;
            }
            return false;
        }

        private static void Signal(string file, string[] args)
        {
            // Only "off" removes the file. Any other argument, or none, creates it; the file's
            // presence is the signal, and its content is empty.
            if (args.Length > 0 && args[0] == "off")
            {
                if (File.Exists(file)) File.Delete(file);
            }
            else
            {
                // The Watermark folder may not exist yet.
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "");
            }
        }

        public void AfterCommand(HostContext ctx)
        {
            // An empty caption is passed when no window is open.
            UserDialogs.SetForegroundWindow(app.ActiveWindow != null ? app.Caption : "");
            if (app.ActiveWindow != null)
            {
                foreach (AddinExpress.PP.ADXPowerPointTaskPanesManager m in ctx.Module.GetComponents<AddinExpress.PP.ADXPowerPointTaskPanesManager>())
                    m.ShowPanes(app.ActiveWindow);
            }
            // Runs after the panes are shown, whether or not a window is open.
            app.RaiseCommandBarsUpdate();
        }

        /// <summary>
        /// PrintChanges compares these lines as plain text, so each line must read the same when
        /// nothing changed.
        /// </summary>
        public List<string> Describe(HostContext ctx)
        {
            List<string> lines = new List<string>();
            PowerPoint.DocumentWindow w = app.ActiveWindow;
            if (w == null)
            {
                lines.Add("no presentation open");
            }
            else
            {
                PowerPoint.Presentation p = w.Presentation;
                string file = p.FullName;
                lines.Add("presentation: " + file + (p.Saved == MsoTriState.msoTrue ? " (saved)" : " (changed)"));
                foreach (string l in DocumentStore.Describe(p.CustomProperties)) lines.Add("custom property: " + l);
                DocumentProperty keywords = p.BuiltInProperties.Find("Keywords");
                if (keywords != null && !string.IsNullOrEmpty(Convert.ToString(keywords.RawValue))) lines.Add("keywords: " + keywords.RawValue);
                foreach (CustomXMLPart part in p.CustomXMLParts) lines.Add("xml part: " + part.XML);
                int n = 0;
                foreach (PowerPoint.Slide s in p.Slides)
                {
                    // Slides are numbered from 1 in enumeration order.
                    n++;
                    foreach (PowerPoint.Shape shape in s.Shapes) lines.Add("slide " + n + ": " + shape);
                }
                foreach (PowerPoint.Shape shape in p.SlideMaster.Shapes) lines.Add("master: " + shape);
            }
            foreach (ADXRibbonMenu menu in ctx.Module.GetComponents<ADXRibbonMenu>())
                lines.Add("ribbon menu: " + menu + (menu.Parent != null && !menu.Parent.Visible ? " [group hidden]" : ""));
            foreach (AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem item in ctx.Module.GetComponents<AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem>())
            {
                Form pane = item.TaskPaneInstance;
                // A pane is listed only when it exists, is enabled and is visible. Newlines become
                // " | " so its text stays on one line.
                if (pane != null && item.Enabled && pane.Visible)
                    lines.Add("pane: " + string.Join(" ", pane.Controls.OfType<RichTextBox>().Select(r => r.Text.Replace("\n", " | ")).ToArray()));
            }
            return lines;
        }
    }
}

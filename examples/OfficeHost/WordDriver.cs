// OfficeHost's Word part (mono OfficeHost.exe word [script]): Word's stand-in application
// (stubs/Office.Word) with LorreRex's AddinModule. Word commands:
//   new | open <file> | save | saveas <file> | close | print | activate <name> | resize
//   type <text>            add a paragraph to the body (the document becomes unsaved)
//   header <text> | footer <text>   write text into the primary header / footer (as a user would)
//   property <name> [value] set (or delete) a custom property;  final on|off
//   export <file>          File / Save as PDF: the add-in's FileSaveAsPdfOrXps check, then the export
//   send                   File / Send as attachment: the add-in's check, then the mail would go
//   autosave               Word's background AutoSave of the active document
//   screen on|off          the agent's screen-watermark signal file (the add-in's timer posts the title's label)
//   printsignal on|off     the agent's print-watermark signal file (printing posts PrintWatermarkInfo)
//   pane                   show the task pane for the active window and print its text
//   policy <sample>        the agent rewrites the policy (e.g. word-nordato.policy.xml)
// The state printed after each command: documents, the active one's custom properties, keywords,
// label XML part, headers, footers (content controls in [[...]]), watermark shapes, ribbon, pane.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.WD;
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeHost
{
    public class WordDriver : IHostDriver
    {
        private Word.Application app;
        private HostContext context;
        private string addinDirectory;

        /// <summary>The sample policy next to OfficeHost.exe (default word.policy.xml, or $OFFICEHOST_WORD_POLICY).</summary>
        public string PolicySample;

        public string Name { get { return "word"; } }

        public object Application { get { return app; } }

        public IEnumerable<string> Help
        {
            get
            {
                return new[]
                {
                    "new | open <file> | save | saveas <file> | close | print | activate <name> | resize",
                    "type <text> | header <text> | footer <text> | property <name> [value] | final on|off",
                    "export <file> | send | autosave | screen on|off | printsignal on|off | pane | policy <sample>"
                };
            }
        }

        public void Prepare(HostContext ctx)
        {
            context = ctx;
            app = new Word.Application();
            // Word's "Save As" dialog for a never-saved document: the document's name in the work folder.
            app.SaveAsPrompt = doc => ctx.FullPath(doc.Name + ".docx");
            // Word's own "save changes?" prompt at close: a queued answer (yes/no/cancel), else no.
            app.SaveChangesPrompt = doc =>
            {
                string a = ctx.Answers.Count > 0 ? ctx.Answers.Dequeue() : "no";
                ctx.Out.WriteLine("  Word asks: save changes to " + doc.Name + "? user answers: " + a);
                return a.StartsWith("y", StringComparison.OrdinalIgnoreCase) ? Word.SaveChangesAnswer.Yes
                    : a.StartsWith("c", StringComparison.OrdinalIgnoreCase) ? Word.SaveChangesAnswer.Cancel : Word.SaveChangesAnswer.No;
            };
            // The add-in reads its policy from its own folder ("<folder>\ClassifierWord.cfg").
            addinDirectory = Path.GetDirectoryName(typeof(LorreRex.AddinModule).Assembly.Location);
            string sample = Path.Combine(ctx.HostDirectory, PolicySample ?? Environment.GetEnvironmentVariable("OFFICEHOST_WORD_POLICY") ?? "word.policy.xml");
            Policy.Write(sample, PolicyFile);
            ctx.RequestsDirectory = Path.Combine(addinDirectory, "Requests");
            Directory.CreateDirectory(ctx.RequestsDirectory);
            ctx.AgentPort = (int)Policy.ReadUInt32(sample, "serverPort");
            SetSignal("ScreenWatermark.signal", false);
            SetSignal("PrintWatermark.signal", false);
        }

        public ADXAddinModule CreateModule() { return new LorreRex.AddinModule(); }

        /// <summary>Where the add-in reads its policy: its folder, a backslash, the file name.</summary>
        private string PolicyFile { get { return addinDirectory + "\\ClassifierWord.cfg"; } }

        private Word.Document Active { get { return app.Documents.Count > 0 ? app.ActiveDocument : null; } }

        public bool Run(HostContext ctx, string command, string[] args)
        {
            string rest = string.Join(" ", args);
            switch (command)
            {
                case "new":
                    app.UserNew();
                    return true;
                case "open":
                    app.UserOpen(ctx.FullPath(rest));
                    return true;
                case "save":
                    ctx.Out.WriteLine(app.UserSave(Need()) ? "  saved " + Active.FullName : "  the save was cancelled");
                    return true;
                case "saveas":
                    ctx.Out.WriteLine(app.UserSaveAs(Need(), ctx.FullPath(rest)) ? "  saved as " + Active.FullName : "  the save was cancelled");
                    return true;
                case "close":
                    {
                        Word.Document doc = Need();
                        string name = doc.Name;
                        ctx.Out.WriteLine(app.UserClose(doc) ? "  closed " + name : "  the close was cancelled");
                        return true;
                    }
                case "print":
                    {
                        Word.Document doc = Need();
                        ctx.Out.WriteLine(app.UserPrint(doc) ? "  printed:\n" + Indent(doc.Render()) : "  printing was cancelled");
                        return true;
                    }
                case "activate":
                    app.UserActivate(app.Documents[rest]);
                    return true;
                case "resize":
                    app.UserResize(Need());
                    return true;
                case "type":
                    {
                        Word.Range end = Need().Content;
                        end.InsertAfter(rest + "\r");
                        return true;
                    }
                case "header":
                case "footer":
                    {
                        Word.Section s = Need().Sections[1];
                        Word.HeaderFooter hf = (command == "header" ? s.Headers : s.Footers)[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                        hf.Range.InsertAfter(rest + "\r");
                        return true;
                    }
                case "property":
                    {
                        DocumentProperties props = (DocumentProperties)Need().CustomDocumentProperties;
                        DocumentProperty p = props.Find(args[0]);
                        if (args.Length < 2) { if (p != null) p.Delete(); }
                        else if (p == null) props.Add(args[0], false, MsoDocProperties.msoPropertyTypeString, string.Join(" ", args.Skip(1)));
                        else p.Value = string.Join(" ", args.Skip(1));
                        return true;
                    }
                case "final":
                    Need().Final = rest == "on";
                    return true;
                case "export":
                    if (Execute(ctx, "FileSaveAsPdfOrXps"))
                    {
                        Need().ExportAsFixedFormat(ctx.FullPath(rest));
                        ctx.Out.WriteLine("  exported " + ctx.FullPath(rest));
                    }
                    return true;
                case "send":
                    if (Execute(ctx, "FileSendAsAttachment")) ctx.Out.WriteLine("  " + Need().FullName + " goes to a new mail as an attachment");
                    return true;
                case "autosave":
                    {
                        Word.WordBasic basic = (Word.WordBasic)app.WordBasic;
                        basic.IsAutosaveEvent = 1;
                        try { Need().Save(); ctx.Out.WriteLine("  auto-saved " + Active.FullName); }
                        finally { basic.IsAutosaveEvent = 0; }
                        return true;
                    }
                case "screen":
                    SetSignal("ScreenWatermark.signal", rest == "on");
                    return true;
                case "printsignal":
                    SetSignal("PrintWatermark.signal", rest == "on");
                    return true;
                case "policy":
                    Policy.Rewrite(ctx, rest, PolicyFile);
                    return true;
                case "pane":
                    ShowPanes();
                    foreach (string l in PaneLines()) ctx.Out.WriteLine("  " + l);
                    return true;
            }
            return false;
        }

        private Word.Document Need()
        {
            Word.Document doc = Active;
            if (doc == null) throw new InvalidOperationException("no document is open");
            return doc;
        }

        /// <summary>Runs a built-in command the add-in intercepts; true when it goes ahead.</summary>
        private bool Execute(HostContext ctx, string idMso)
        {
            ADXRibbonCommand cmd = ctx.Module.GetComponents<ADXRibbonCommand>().First(c => c.IdMso == idMso);
            bool ok = cmd.Execute(app.ActiveWindow);
            if (!ok) ctx.Out.WriteLine("  " + idMso + " cancelled by the add-in");
            return ok;
        }

        private void SetSignal(string name, bool on)
        {
            string dir = Path.Combine(addinDirectory, "Watermark");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            if (on) File.WriteAllText(path, string.Empty);
            else if (File.Exists(path)) File.Delete(path);
        }

        public void AfterCommand(HostContext ctx)
        {
            // The active document's window is the one in front ("Name - Word"), as user32 reports it.
            ClassifierDialogs.UserDialogs.SetForegroundWindow(Active == null ? string.Empty : Active.ActiveWindow.Title);
            ShowPanes();
        }

        /// <summary>Word shows the add-in's task pane in the active window.</summary>
        private void ShowPanes()
        {
            if (context == null || context.Module == null || Active == null) return;
            foreach (ADXWordTaskPanesManager m in context.Module.GetComponents<ADXWordTaskPanesManager>()) m.ShowPanes(Active.ActiveWindow);
        }

        private IEnumerable<string> PaneLines()
        {
            foreach (ADXWordTaskPanesCollectionItem item in context.Module.GetComponents<ADXWordTaskPanesCollectionItem>())
            {
                Form pane = item.CurrentTaskPaneInstance;
                if (pane == null || !item.Enabled) { yield return "pane: none"; continue; }
                RichTextBox box = pane.Controls.OfType<RichTextBox>().FirstOrDefault();
                yield return "pane: " + (pane.Visible ? "shown" : "hidden") + (pane.Visible && box != null ? " \"" + box.Text.Replace("\n", " / ") + "\" on #" + pane.BackColor.ToArgb().ToString("X8") : "");
            }
        }

        public List<string> Describe(HostContext ctx)
        {
            List<string> lines = new List<string>();
            lines.Add("documents: " + string.Join(", ", app.Documents.Cast<Word.Document>().Select(d => d.Name).ToArray()));
            Word.Document doc = Active;
            if (doc != null)
            {
                lines.Add("active: " + doc.FullName + (doc.Saved ? " (saved)" : " (unsaved)") + ", format " + doc.SaveFormat + (doc.Final ? ", final" : ""));
                foreach (string p in OfficeStandIn.DocumentStore.Describe(doc.CustomProperties)) lines.Add("custom property: " + p);
                foreach (string p in OfficeStandIn.DocumentStore.Describe(doc.BuiltInProperties)) if (p.StartsWith("Keywords =")) lines.Add("built-in property: " + p);
                foreach (CustomXMLPart part in doc.CustomXMLParts) if (!part.BuiltIn) lines.Add("xml part: " + part.XML);
                int si = 0;
                foreach (Word.Section s in doc.Sections)
                {
                    si++;
                    foreach (Word.HeaderFooter h in s.Headers) Story(lines, "section " + si + " header " + h.Index, h);
                    foreach (Word.HeaderFooter f in s.Footers) Story(lines, "section " + si + " footer " + f.Index, f);
                }
                lines.Add("body: " + Flat(doc.Body.Text));
            }
            foreach (ADXRibbonCustomControl c in ctx.Module == null ? new List<ADXRibbonCustomControl>() : ctx.Module.GetComponents<ADXRibbonCustomControl>())
            {
                if (c is ADXRibbonGroup || (c is ADXRibbonMenu && ((ADXRibbonMenu)c).Dynamic)) lines.Add("ribbon " + c.GetType().Name.Replace("ADXRibbon", "").ToLowerInvariant() + ": " + c);
            }
            if (ctx.Module != null) lines.AddRange(PaneLines());
            return lines;
        }

        private static void Story(List<string> lines, string name, Word.HeaderFooter hf)
        {
            string text = hf.Story.Text;
            if (text != "\r") lines.Add(name + ": " + Marked(hf));
            foreach (Word.Shape sh in hf.Shapes)
            {
                lines.Add(name + " shape " + sh.Name + ": " + (sh.Kind == "picture" ? "picture " + sh.PictureFile + " " + sh.Width + "x" + sh.Height
                    : "WordArt \"" + sh.TextEffect.Text + "\" " + sh.TextEffect.FontName + " " + sh.TextEffect.FontSize + "pt rotation " + sh.Rotation
                      + " color " + sh.Fill.ForeColor.RGB.ToString("X6") + " transparency " + sh.Fill.Transparency));
            }
        }

        /// <summary>The story's text with its content controls in [[tag: ...]].</summary>
        private static string Marked(Word.HeaderFooter hf)
        {
            string text = hf.Story.Text;
            List<Word.ContentControl> ccs = hf.Range.ContentControls.Cast<Word.ContentControl>().OrderByDescending(c => c.Range.Start).ToList();
            foreach (Word.ContentControl cc in ccs)
            {
                Word.Range r = cc.Range;
                text = text.Insert(r.End, "]]").Insert(r.Start, "[[" + cc.Tag + (cc.LockContents ? " locked" : "") + ": ");
            }
            return Flat(text);
        }

        private static string Flat(string s) { return s.TrimEnd('\r').Replace("\r", " / ").Replace("\v", " // "); }

        private static string Indent(string s) { return "    " + s.TrimEnd().Replace("\n", "\n    "); }
    }
}

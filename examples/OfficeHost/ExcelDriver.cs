// OfficeHost's Excel: the Excel host stand-in (Microsoft.Office.Interop.Excel.Application) with the
// EvvoTo add-in. The policy is excel.policy.xml (beside OfficeHost.exe), written where the
// add-in reads it: its own folder, as "<folder>\ClassifierExcel.cfg" (the add-in joins the two with
// a backslash); the agent watches "<folder>/Requests". The screen and print watermark signal files
// (the agent's way of asking for them) are created in "<folder>/Watermark".
//
// Commands (the user's side of Excel):
//   new | open <file> | save | saveas <file> | close | print       workbooks (the active one)
//   activate <name> | resize                                       windows
//   type <text> | edit | enter | addsheet | group <sheet> <sheet>.. cells and sheets
//   final on|off                                                   mark the workbook final
//   policy <sample>                                                the agent rewrites the policy
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace OfficeHost
{
    public class ExcelDriver : IHostDriver
    {
        private Excel.Application app;
        private HostContext ctx;
        /// <summary>
        /// The window whose task panes were last shown, so that AfterCommand shows panes only when
        /// the active window changes.
        /// </summary>
        private Excel.Window shownFor;

        public string Name { get { return "excel"; } }

        public object Application { get { return app; } }

        /// <summary>The add-in's folder (where it reads its policy and keeps its requests directory).</summary>
        public static string AddinDirectory { get { return Path.GetDirectoryName(typeof(EvvoTo.AddinModule).Assembly.Location); } }

        /// <summary>The policy file as the add-in names it.</summary>
        public static string PolicyPath { get { return AddinDirectory + "\\" + "ClassifierExcel.cfg"; } }

        /// <summary>The sample policy; a test may point it elsewhere before Prepare.</summary>
        public string SamplePolicy;

        public void Prepare(HostContext ctx)
        {
            this.ctx = ctx;
            app = new Excel.Application();
            // Excel's prompts use the same answer queue as the add-in's dialogs. Declining to save
            // is the default here, and cancel is the default for Save As.
            app.AskSaveChanges = wb => Ask("Excel: Do you want to save the changes you made to " + wb.Name + "? (yes/no/cancel)", "no");
            app.AskSaveAsPath = wb =>
            {
                string answer = Ask("Excel: Save As -- file name for " + wb.Name + "? (a path, or cancel)", "cancel");
                // A cancel answer gives null instead of a path. Any other answer is resolved
                // through ctx.FullPath.
                return string.Equals(answer, "cancel", StringComparison.OrdinalIgnoreCase) ? null : ctx.FullPath(answer);
            };
            // A SamplePolicy set by a test replaces the excel.policy.xml beside the host.
            string sample = SamplePolicy ?? Path.Combine(ctx.HostDirectory, "excel.policy.xml");
            // The policy goes to PolicyPath because that is where the add-in reads it, joined with
            // a backslash just as the add-in joins it.
            Policy.Write(sample, PolicyPath);
            ctx.RequestsDirectory = Path.Combine(AddinDirectory, "Requests");
            Directory.CreateDirectory(ctx.RequestsDirectory);
            // serverPort is read as unsigned and then cast to int for the agent's port.
            ctx.AgentPort = (int)Policy.ReadUInt32(sample, "serverPort");
            string watermarkDir = Path.Combine(AddinDirectory, "Watermark");
            Directory.CreateDirectory(watermarkDir);
            // The signal files are created empty. Their presence is the request, so their contents
            // do not matter.
            File.WriteAllText(Path.Combine(watermarkDir, "ScreenWatermark.signal"), string.Empty);
            File.WriteAllText(Path.Combine(watermarkDir, "PrintWatermark.signal"), string.Empty);
        }

        public ADXAddinModule CreateModule() { return new EvvoTo.AddinModule(); }

        /// <summary>Excel's own question to the user: a queued answer, else the console, else the default.</summary>
        private string Ask(string question, string otherwise)
        {
            ctx.Out.WriteLine("  " + question);
            string answer;
            // Unlike AnswerText, an unanswered scripted prompt takes the given default rather than
            // cancel, and the prompt is not recorded among the dialogs.
            if (ctx.Answers.Count > 0) answer = ctx.Answers.Dequeue();
            else if (!ctx.Scripted) { ctx.Out.Write("  your answer> "); answer = Console.ReadLine() ?? otherwise; }
            else answer = otherwise;
            ctx.Out.WriteLine("  user answers: " + answer);
            return answer;
        }

        private Excel.Workbook Active
        {
            get
            {
                // Commands on the active workbook fail here with a clear message when no workbook
                // is open.
                if (app.ActiveWorkbook == null) throw new InvalidOperationException("no workbook is open");
                return app.ActiveWorkbook;
            }
        }

        public bool Run(HostContext ctx, string command, string[] args)
        {
            switch (command)
            {
                case "new":
                    app.Workbooks.Add();
                    return true;
                case "open":
                    app.Workbooks.Open(ctx.FullPath(args[0]));
                    return true;
                case "save":
                    {
                        Excel.Workbook wb = Active;
                        // UserSave returns false when the save did not happen. A null second
                        // argument means a plain save to the current name.
                        ctx.Out.WriteLine(app.UserSave(wb, null, false) ? "  saved " + wb.FullName : "  not saved");
                        return true;
                    }
                case "saveas":
                    {
                        Excel.Workbook wb = Active;
                        ctx.Out.WriteLine(app.UserSave(wb, ctx.FullPath(args[0]), true) ? "  saved as " + wb.FullName + " (" + wb.FileFormat + ")" : "  not saved");
                        return true;
                    }
                case "close":
                    {
                        Excel.Workbook wb = Active;
                        // The name is taken before Close so that it can still be printed
                        // afterwards.
                        string name = wb.Name;
                        ctx.Out.WriteLine(wb.Close() ? "  closed " + name : "  close cancelled");
                        return true;
                    }
                case "print":
                    {
                        Excel.Workbook wb = Active;
                        // A cancelled print skips the page-setup listing.
                        if (!wb.PrintOut()) { ctx.Out.WriteLine("  printing cancelled"); return true; }
                        ctx.Out.WriteLine("  printed " + wb.Name + ":");
                        foreach (string l in PageSetupLines(wb)) ctx.Out.WriteLine("    " + l);
                        return true;
                    }
                case "activate":
                    app.Windows[args[0]].Activate();
                    return true;
                case "resize":
                    app.ResizeActiveWindow();
                    return true;
                case "type":
                    app.ActiveCell.Value = string.Join(" ", args);
                    return true;
                case "edit":
                    app.StartCellEdit();
                    return true;
                case "enter":
                    app.EndCellEdit();
                    return true;
                case "addsheet":
                    Active.Worksheets.Add();
                    return true;
                case "group":
                    ((Excel.Sheets)Active.Worksheets[args]).Select();
                    return true;
                case "policy":
                    Policy.Rewrite(ctx, args[0], PolicyPath);
                    return true;
                case "final":
                    // A bare "final" turns it on. Any argument other than "on", including "off",
                    // turns it off.
                    Active.Final = args.Length == 0 || args[0] == "on";
                    return true;
            }
            return false;
        }

        public List<string> Describe(HostContext ctx)
        {
            List<string> lines = new List<string>();
            if (app == null) return lines;
            foreach (Excel.Window w in app.Windows) lines.Add("window " + w.Caption + (w == app.ActiveWindow ? " (active)" : ""));
            if (app.CellEditMode) lines.Add("a cell is being edited");
            Excel.Workbook wb = app.ActiveWorkbook;
            if (wb != null)
            {
                lines.Add("workbook " + wb.FullName + " " + wb.FileFormat + (wb.Saved ? "" : " (unsaved)") + (wb.Final ? " (final)" : ""));
                foreach (string p in OfficeStandIn.DocumentStore.Describe((DocumentProperties)wb.CustomDocumentProperties)) lines.Add("custom property " + p);
                foreach (string p in OfficeStandIn.DocumentStore.Describe((DocumentProperties)wb.BuiltinDocumentProperties))
                {
                    // Only a non-empty Keywords line is shown. The other built-in properties are
                    // left out.
                    if (p.StartsWith("Keywords = ") && p.Length > "Keywords = ".Length) lines.Add(p);
                }
                foreach (CustomXMLPart part in wb.CustomXMLParts) lines.Add("xml part " + part.XML);
                lines.AddRange(PageSetupLines(wb));
                lines.Add("selected sheets " + string.Join(",", ((Excel.Sheets)wb.Window.SelectedSheets).Cast<Excel.Worksheet>().Select(s => s.Name).ToArray()));
            }
            if (ctx.Module != null)
            {
                // Only the first menu is described.
                ADXRibbonMenu menu = ctx.Module.GetComponents<ADXRibbonMenu>().FirstOrDefault();
                if (menu != null) lines.Add("ribbon menu '" + menu.Caption + "'" + (menu.Enabled ? "" : " [disabled]") + (menu.Parent != null && !menu.Parent.Visible ? " [hidden]" : ""));
                foreach (ADXTaskPanesCollectionItemBase item in ctx.Module.GetComponents<ADXTaskPanesCollectionItemBase>())
                {
                    Form pane = item.TaskPaneInstance;
                    // A pane with no instance yet is skipped.
                    if (pane == null) continue;
                    RichTextBox text = pane.Controls.OfType<RichTextBox>().FirstOrDefault();
                    lines.Add("task pane " + (pane.Visible ? "shows '" + (text == null ? "" : text.Text) + "'" : "hidden"));
                }
            }
            return lines;
        }

        /// <summary>The non-empty headers, footers and pictures of every sheet's page setup.</summary>
        public static List<string> PageSetupLines(Excel.Workbook wb)
        {
            List<string> lines = new List<string>();
            foreach (Excel.Worksheet ws in wb.Worksheets)
            {
                // Each key is a suffix for the sheet name, and the standard page has none, e.g.
                // "Sheet1 even page LeftHeader".
                foreach (KeyValuePair<string, Excel.Page> page in new Dictionary<string, Excel.Page>
                    { { "", ws.PageSetup.StandardPage }, { " even page", ws.PageSetup.EvenPage }, { " first page", ws.PageSetup.FirstPage } })
                {
                    foreach (string position in new[] { "LeftHeader", "CenterHeader", "RightHeader", "LeftFooter", "CenterFooter", "RightFooter" })
                    {
                        Excel.HeaderFooter hf = page.Value.Section(position);
                        // Line breaks become a literal \n, so each entry stays on one output line.
                        if (hf.Text.Length > 0) lines.Add(ws.Name + page.Key + " " + position + " " + hf.Text.Replace("\n", "\\n"));
                        // A section without a picture throws here and is simply left out of the
                        // list.
                        try { lines.Add(ws.Name + page.Key + " " + position + " picture " + Path.GetFileName(hf.Picture.Filename)); }
                        catch (Exception) { }
                    }
                }
            }
            return lines;
        }

        /// <summary>Excel shows the add-in's task panes in a window when the window comes to the front.</summary>
        public void AfterCommand(HostContext ctx)
        {
            // Panes are shown once for each newly active window, not after every command.
            if (app.ActiveWindow == null || app.ActiveWindow == shownFor) return;
            shownFor = app.ActiveWindow;
            foreach (ADXTaskPanesManagerBase manager in ctx.Module.GetComponents<ADXTaskPanesManagerBase>()) manager.ShowPanes(shownFor);
        }

        public IEnumerable<string> Help
        {
            get
            {
                return new[]
                {
                    "new | open <file> | save | saveas <file> | close | print",
                    "activate <name> | resize | type <text> | edit | enter | addsheet | group <sheet> <sheet>.. | final on|off | policy <sample>"
                };
            }
        }
    }
}

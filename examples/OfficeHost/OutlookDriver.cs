// OfficeHost's Outlook part (mono OfficeHost.exe outlook [script]): Outlook's stand-in application
// (stubs/Office.Outlook) with CyreVel's AddinModule. Outlook commands:
//   new [mail|appointment]     a new item in its own inspector (the add-in's NewInspector/InspectorActivate)
//   to|cc|bcc <address>        add a recipient to the item of the active inspector
//   subject <text> | type <text> (a body line) | attach <file> | detach <n>
//   send                       send the active inspector's item (the add-in's ItemSend; a mail goes to Sent Items)
//   close [save]               close the active inspector
//   receive                    the last sent item arrives in the Inbox (as its recipient gets it)
//   folder inbox|sent|drafts|outbox|calendar|deleted    show a folder in the explorer
//   select <n>                 select the n-th item of the explorer's folder (the add-in's SelectionChange)
//   open                       open the selected item in an inspector
//   reply | replyall | forward open a response to the selected item (or the active inspector's)
//   vote <option>              answer the selected mail's voting buttons
//   inline                     start an inline reply in the reading pane;  inlineclick <label>  label it
//   rightclick                 the explorer's context menu on the selection (the add-in's hidden button)
//   accept|decline|tentative   respond to the selected meeting request with "edit the response"
//   cancelmeeting              the organizer cancels the meeting of the active inspector (sends the cancellation)
//   delete                     delete the selected item
//   explorer                   bring the main window to the front
//   resize [maximize|minimize] resize the active inspector window
//   print                      File / Print (the add-in's FilePrint command)
//   screen on|off | printsignal on|off   the agent's screen/print watermark signal files
//   pane                       the add-in's banner in the active window
// The state printed after each command: the active inspector's item (subject, recipients,
// attachments, body, the label properties and internet headers), the folders, the last sent item
// with its transport headers, the panes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.OL;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OfficeHost
{
    /// <summary>
    /// Prepare must run first, because app stays null until then. Describe is the only member that
    /// checks for that.
    /// </summary>
    public class OutlookDriver : IHostDriver
    {
        private Outlook.Application app;
        private string addinDirectory;
        private string watermarkDirectory;

        /// <summary>The sample policy next to OfficeHost.exe (default outlook.policy.xml, or $OFFICEHOST_OUTLOOK_POLICY).</summary>
        public string PolicySample;

        public string Name { get { return "outlook"; } }

        public object Application { get { return app; } }

        /// <summary>The Outlook stand-in (tests reach items and folders through it).</summary>
        public Outlook.Application OutlookApplication { get { return app; } }

        public IEnumerable<string> Help
        {
            get
            {
                return new[]
                {
                    "new [mail|appointment] | to|cc|bcc <address> | subject <text> | type <text> | attach <file> | detach <n> | send | close [save]",
                    "receive | folder <name> | select <n> | open | reply | replyall | forward | vote <option> | inline | inlineclick <label> | rightclick",
                    "accept | decline | tentative | cancelmeeting | delete | explorer | resize [maximize|minimize] | print | screen on|off | printsignal on|off | pane"
                };
            }
        }

        public void Prepare(HostContext ctx)
        {
            app = new Outlook.Application();
            // The add-in reads its policy from its own folder ("<folder>\ClassifierOutlook.cfg").
            addinDirectory = Path.GetDirectoryName(typeof(CyreVel.AddinModule).Assembly.Location);
            // Precedence is PolicySample, then $OFFICEHOST_OUTLOOK_POLICY, then the default. If
            // the chosen value is a rooted path, Path.Combine returns it unchanged.
            string sample = Path.Combine(ctx.HostDirectory, PolicySample ?? Environment.GetEnvironmentVariable("OFFICEHOST_OUTLOOK_POLICY") ?? "outlook.policy.xml");
            // The path is joined with a literal backslash, as the add-in spells it. Path.Combine
            // would use '/' where that is the separator.
            Policy.Write(sample, addinDirectory + "\\ClassifierOutlook.cfg");
            ctx.RequestsDirectory = Path.Combine(addinDirectory, "Requests");
            // The folder exists before OfficeHost starts the agent watching it.
            Directory.CreateDirectory(ctx.RequestsDirectory);
            // The agent listens on the port the sample policy gives the add-in.
            ctx.AgentPort = (int)Policy.ReadUInt32(sample, "serverPort");
            watermarkDirectory = Path.Combine(addinDirectory, "Watermark");
            // Both signals start off, so files left by an earlier run cannot switch a watermark
            // on.
            SetSignal("ScreenWatermark.signal", false);
            SetSignal("PrintWatermark.signal", false);
        }

        public ADXAddinModule CreateModule() { return new CyreVel.AddinModule(); }

        /// <summary>
        /// Startup is raised on the first AfterCommand, after the module exists and the first
        /// command has run, and never again. RaiseStartup comes before Explorer.Activate, as it
        /// does in Outlook.
        /// </summary>
        private bool started;

        public void AfterCommand(HostContext ctx)
        {
            if (!started)
            {
                // Outlook finishes starting: Startup, then its main window comes to the front.
                started = true;
                app.RaiseStartup();
                Explorer.Activate();
            }
            // This runs after every command, so the add-in sees the title of whichever window the
            // command left in front. A window that is neither an inspector nor an explorer gives
            // an empty title.
            UpdateForeground();
        }

        /// <summary>The foreground window's title, as user32 reports it to the add-in.</summary>
        private void UpdateForeground()
        {
            object w = app.ActiveWindow;
            string title = w is Outlook.Inspector ? ((Outlook.Inspector)w).Caption : w is Outlook.Explorer ? ((Outlook.Explorer)w).Caption : string.Empty;
            ClassifierDialogs.UserDialogs.SetForegroundWindow(title);
        }

        private Outlook.Explorer Explorer { get { return app.ActiveExplorer(); } }

        private Outlook.OutlookItem Current
        {
            get
            {
                Outlook.Inspector i = app.ActiveInspector();
                if (i == null) throw new InvalidOperationException("no item is open (new, open)");
                return (Outlook.OutlookItem)i.CurrentItem;
            }
        }

        private Outlook.OutlookItem Selected
        {
            get
            {
                Outlook.Selection s = Explorer.Selection;
                if (s.Count == 0) throw new InvalidOperationException("nothing is selected (select <n>)");
                // Outlook collections start at 1, so s[1] is the first selected item. With several
                // items selected, only the first is used.
                return (Outlook.OutlookItem)s[1];
            }
        }

        public bool Run(HostContext ctx, string command, string[] args)
        {
            // The arguments are re-joined with single spaces, so subjects, body lines and
            // addresses may contain words.
            string rest = string.Join(" ", args);
            switch (command)
            {
                case "new":
                    {
                        // Anything but "appointment", including no argument, creates a mail.
                        object item = app.CreateItem(rest == "appointment" ? Outlook.OlItemType.olAppointmentItem : Outlook.OlItemType.olMailItem);
                        ((Outlook.OutlookItem)item).Display();
                        return true;
                    }
                case "to":
                case "cc":
                case "bcc":
                    {
                        Outlook.Recipient r = Current.Recipients.Add(rest);
                        // The recipient type is set before Resolve.
                        r.Type = command == "to" ? (int)Outlook.OlMailRecipientType.olTo : command == "cc" ? (int)Outlook.OlMailRecipientType.olCC : (int)Outlook.OlMailRecipientType.olBCC;
                        r.Resolve();
                        return true;
                    }
                case "subject":
                    Current.Subject = rest;
                    return true;
                case "type":
                    {
                        Microsoft.Office.Interop.Word.Document doc = (Microsoft.Office.Interop.Word.Document)app.ActiveInspector().WordEditor;
                        // A Word document's content always ends with a paragraph mark, so End - 1
                        // is the spot just before it. A text longer than 1 already holds a line,
                        // so a "\r" starts a new paragraph. For example, "Hi\r" followed by "type
                        // there" gives "Hi\rthere\r". On an empty body, the first line goes in
                        // without a separator.
                        Microsoft.Office.Interop.Word.Range end = doc.Content;
                        end.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd);
                        end.SetRange(doc.Content.End - 1, doc.Content.End - 1);
                        end.InsertBefore((doc.Content.Text.Length > 1 ? "\r" : string.Empty) + rest);
                        return true;
                    }
                case "attach":
                    // A refused attachment surfaces as a COMException. Catching it lets a script
                    // go on, and the attachment list stays as it was.
                    try
                    {
                        Current.Attachments.Add(ctx.FullPath(rest), Outlook.OlAttachmentType.olByValue);
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        ctx.Out.WriteLine("  the attachment was refused");
                    }
                    return true;
                case "detach":
                    // The number is passed straight to Remove. A non-number throws a
                    // FormatException.
                    Current.Attachments.Remove(int.Parse(rest));
                    return true;
                case "send":
                    {
                        Outlook.OutlookItem item = Current;
                        // An item that is not a mail or a meeting item is cast to AppointmentItem,
                        // which throws for any other type.
                        if (item is Outlook.MailItem) ((Outlook.MailItem)item).Send();
                        else if (item is Outlook.MeetingItem) ((Outlook.MeetingItem)item).Send();
                        else ((Outlook.AppointmentItem)item).Send();
                        // && binds tighter than ||. A mail or meeting counts as sent when Sent is
                        // set. An appointment counts as sent when its inspector has closed.
                        ctx.Out.WriteLine(item.Sent || item is Outlook.AppointmentItem && app.ActiveInspector() == null ? "  sent" : "  the send was cancelled");
                        return true;
                    }
                case "close":
                    // Any argument but "save" discards the item.
                    app.ActiveInspector().Close(rest == "save" ? Outlook.OlInspectorClose.olSave : Outlook.OlInspectorClose.olDiscard);
                    return true;
                case "receive":
                    {
                        // The last sent item is the one at index Count. The returned item from
                        // app.Deliver is what gets printed.
                        Outlook.MAPIFolder sent = app.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderSentMail);
                        if (sent.Items.Count == 0) throw new InvalidOperationException("nothing was sent");
                        Outlook.OutlookItem item = app.Deliver((Outlook.OutlookItem)sent.Items[sent.Items.Count]);
                        ctx.Out.WriteLine("  received: " + item.Subject);
                        return true;
                    }
                case "folder":
                    // Unknown folder names fall back to the Inbox (see FolderType).
                    Explorer.SelectFolder(app.Session.GetDefaultFolder(FolderType(rest)));
                    return true;
                case "select":
                    {
                        Outlook.Items items = Explorer.CurrentFolder.Items;
                        Explorer.Select(items[int.Parse(rest)]);
                        return true;
                    }
                case "open":
                    Selected.Display();
                    return true;
                case "reply":
                case "replyall":
                case "forward":
                    {
                        // An open inspector takes precedence over the explorer's selection.
                        Outlook.OutlookItem source = app.ActiveInspector() != null ? Current : Selected;
                        object response = null;
                        if (source is Outlook.MailItem mail)
                            response = command == "reply" ? mail.Reply() : command == "replyall" ? mail.ReplyAll() : (object)mail.Forward();
                        else if (source is Outlook.MeetingItem meeting)
                            response = command == "forward" ? (object)meeting.Forward() : meeting.Reply();
                        // A null response covers both a cancelled reply or forward and a source
                        // that is neither a mail nor a meeting item.
                        if (response == null) { ctx.Out.WriteLine("  the response was cancelled"); return true; }
                        ((Outlook.OutlookItem)response).Display();
                        return true;
                    }
                case "vote":
                    {
                        Outlook.MailItem response = ((Outlook.MailItem)Selected).Vote(rest);
                        if (response == null) { ctx.Out.WriteLine("  the vote was cancelled"); return true; }
                        response.Display();
                        return true;
                    }
                case "inline":
                    {
                        Outlook.MailItem response = ((Outlook.MailItem)Selected).Reply();
                        // A null reply starts nothing, and nothing is printed.
                        if (response != null) Explorer.StartInlineResponse(response);
                        return true;
                    }
                case "inlineclick":
                    {
                        // This takes the first ribbon menu registered for the explorer ribbon.
                        // Captions are matched ignoring case.
                        ADXRibbonMenu menu = ctx.Module.GetComponents<ADXRibbonMenu>().First(m => (m.Ribbons & ADXRibbons.msrOutlookExplorer) != 0);
                        ADXRibbonButton b = menu.Open(Explorer).OfType<ADXRibbonButton>().FirstOrDefault(x => string.Equals(x.Caption, rest, StringComparison.OrdinalIgnoreCase));
                        if (b == null) throw new InvalidOperationException("no label '" + rest + "' in the inline response's menu");
                        b.Click(Explorer);
                        return true;
                    }
                case "rightclick":
                    {
                        // Office asks the context menu's buttons whether they are visible, with the selection as context.
                        ADXRibbonButton hidden = ctx.Module.GetComponents<ADXRibbonButton>().First(x => x.Caption == "ELVEDORHiddenButton");
                        hidden.Context = Explorer.Selection;
                        // Visible is flipped, so consecutive rightclicks alternate it.
                        hidden.Visible = !hidden.Visible;
                        return true;
                    }
                case "accept":
                case "decline":
                case "tentative":
                    {
                        Outlook.MeetingItem request = (Outlook.MeetingItem)Selected;
                        string idMso = command == "accept" ? "AcceptInvitationEditResponse" : command == "decline" ? "DeclineInvitationEditResponse" : "TentativeInvitationEditResponse";
                        ADXRibbonCommand cmd = ctx.Module.GetComponents<ADXRibbonCommand>().First(c => c.IdMso == idMso && (c.Ribbons & ADXRibbons.msrOutlookExplorer) != 0);
                        // The add-in's ribbon command runs first. When it returns false, the
                        // meeting is not responded to at all.
                        if (!cmd.Execute(Explorer)) { ctx.Out.WriteLine("  cancelled by the add-in"); return true; }
                        Outlook.MeetingItem response = request.GetAssociatedAppointment(false).Respond(
                            command == "accept" ? Outlook.OlMeetingResponse.olMeetingAccepted : command == "decline" ? Outlook.OlMeetingResponse.olMeetingDeclined : Outlook.OlMeetingResponse.olMeetingTentative);
                        response.Display();
                        return true;
                    }
                case "cancelmeeting":
                    {
                        Outlook.AppointmentItem appointment = (Outlook.AppointmentItem)Current;
                        // The status is set before Send, so what goes out is the cancellation.
                        appointment.MeetingStatus = Outlook.OlMeetingStatus.olMeetingCanceled;
                        appointment.Send();
                        return true;
                    }
                case "delete":
                    Selected.Delete();
                    return true;
                case "explorer":
                    Explorer.Activate();
                    return true;
                case "resize":
                    // With no argument, "size" is passed.
                    app.ActiveInspector().Resize(rest.Length > 0 ? rest : "size");
                    return true;
                case "print":
                    {
                        // This takes the first FilePrint command whatever its ribbon, run against
                        // the active inspector or explorer.
                        ADXRibbonCommand cmd = ctx.Module.GetComponents<ADXRibbonCommand>().First(c => c.IdMso == "FilePrint");
                        ctx.Out.WriteLine(cmd.Execute(app.ActiveWindow) ? "  printed" : "  printing was cancelled");
                        return true;
                    }
                case "screen":
                    SetSignal("ScreenWatermark.signal", rest == "on");
                    return true;
                case "printsignal":
                    SetSignal("PrintWatermark.signal", rest == "on");
                    return true;
                case "pane":
                    foreach (string l in Panes(ctx)) ctx.Out.WriteLine("  " + l);
                    return true;
            }
            return false;
        }

        private static Outlook.OlDefaultFolders FolderType(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "sent": return Outlook.OlDefaultFolders.olFolderSentMail;
                case "drafts": return Outlook.OlDefaultFolders.olFolderDrafts;
                case "outbox": return Outlook.OlDefaultFolders.olFolderOutbox;
                case "calendar": return Outlook.OlDefaultFolders.olFolderCalendar;
                case "deleted": return Outlook.OlDefaultFolders.olFolderDeletedItems;
                default: return Outlook.OlDefaultFolders.olFolderInbox;
            }
        }

        private void SetSignal(string name, bool on)
        {
            // The folder must exist before a signal file can be written in it.
            Directory.CreateDirectory(watermarkDirectory);
            // The add-in combines "<folder>\Watermark" with the file name; both spellings are written.
            foreach (string path in new[] { Path.Combine(watermarkDirectory, name), addinDirectory + "\\Watermark\\" + name })
            {
                if (on) File.WriteAllText(path, string.Empty);
                else if (File.Exists(path)) File.Delete(path);
            }
        }

        public List<string> Describe(HostContext ctx)
        {
            List<string> lines = new List<string>();
            // Before Prepare there is no state to compare, so the list is empty.
            if (app == null) return lines;
            Outlook.Inspector inspector = app.ActiveInspector();
            if (inspector != null)
            {
                lines.Add("inspector: " + inspector.Caption);
                Describe((Outlook.OutlookItem)inspector.CurrentItem, "item", lines);
            }
            Outlook.Explorer explorer = Explorer;
            lines.Add("explorer: " + explorer.CurrentFolder.Name + ", " + explorer.Selection.Count + " selected");
            if (explorer.ActiveInlineResponse != null)
                Describe((Outlook.OutlookItem)explorer.ActiveInlineResponse, "inline response", lines);
            foreach (Outlook.OlDefaultFolders f in new[] { Outlook.OlDefaultFolders.olFolderInbox, Outlook.OlDefaultFolders.olFolderDrafts, Outlook.OlDefaultFolders.olFolderSentMail, Outlook.OlDefaultFolders.olFolderCalendar, Outlook.OlDefaultFolders.olFolderDeletedItems })
            {
                Outlook.MAPIFolder folder = app.Session.GetDefaultFolder(f);
                lines.Add("folder " + folder.Name + ": " + folder.Items.Count + " item(s)");
            }
            Outlook.MAPIFolder sentFolder = app.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderSentMail);
            if (sentFolder.Items.Count > 0)
                Describe((Outlook.OutlookItem)sentFolder.Items[sentFolder.Items.Count], "last sent", lines);
            lines.AddRange(Panes(ctx));
            return lines;
        }

        private static void Describe(Outlook.OutlookItem item, string what, List<string> lines)
        {
            lines.Add(what + ": " + item.MessageClass + " \"" + item.Subject + "\"" + (item.Sent ? " (sent)" : string.Empty));
            if (item.Recipients.Count > 0)
                lines.Add(what + " recipients: " + string.Join(", ", item.Recipients.Cast<Outlook.Recipient>().Select(r => ((Outlook.OlMailRecipientType)r.Type).ToString().Substring(2) + " " + r.Address)));
            if (item.Attachments.Count > 0)
                lines.Add(what + " attachments: " + string.Join(", ", item.Attachments.Select(a => a.FileName)));
            // CRLF becomes CR, Word's manual line break '\v' becomes a space, and CRs at either
            // end are dropped. The remaining CRs print as " | ". For example, "Hi\r\nthere\r\n"
            // gives "Hi | there".
            string body = item.Body.Replace("\r\n", "\r").Replace('\v', ' ').Trim('\r');
            if (body.Length > 0)
                lines.Add(what + " body: " + body.Replace("\r", " | "));
            foreach (Outlook.UserProperty p in item.UserProperties)
                lines.Add(what + " property " + p.Name + " = " + p.Value);
            foreach (KeyValuePair<string, object> p in item.PropertyAccessor.All)
            {
                // Keys under the internet-headers namespace print with the namespace cut off. The
                // transport headers property is split into one line per header, with empty lines
                // dropped.
                if (p.Key.StartsWith(Outlook.OutlookItem.PS_INTERNET_HEADERS, StringComparison.OrdinalIgnoreCase))
                    lines.Add(what + " header " + p.Key.Substring(Outlook.OutlookItem.PS_INTERNET_HEADERS.Length) + ": " + p.Value);
                else if (p.Key == Outlook.OutlookItem.PR_TRANSPORT_MESSAGE_HEADERS)
                    foreach (string h in Convert.ToString(p.Value).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                        lines.Add(what + " transport header " + h);
            }
        }

        /// <summary>The add-in's banner forms in the active window: shown or hidden, and their text.</summary>
        private List<string> Panes(HostContext ctx)
        {
            List<string> lines = new List<string>();
            // Before the module is created there are no panes.
            if (ctx.Module == null) return lines;
            foreach (ADXOlFormsCollectionItem item in ctx.Module.GetComponents<ADXOlFormsCollectionItem>())
            {
                ADXOlForm form = item.GetCurrentForm();
                // Forms not created for the active window, or already disposed, are skipped.
                if (form == null || form.IsDisposed) continue;
                // Text is gathered from every RichTextBox at any depth and joined with spaces. A
                // hidden form prints "[hidden]" instead.
                string text = string.Join(" ", AllControls(form).OfType<RichTextBox>().Select(r => r.Text));
                lines.Add("pane (" + (form.InspectorObj != null ? "inspector" : "explorer") + "): " + (form.Visible ? text : "[hidden]"));
            }
            return lines;
        }

        /// <summary>
        /// Depth-first: each control comes before its own children.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control g in AllControls(child)) yield return g;
            }
        }
    }
}

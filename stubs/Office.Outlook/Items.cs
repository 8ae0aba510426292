// Stands in for the item classes of Office's Outlook interop assembly: MailItem, MeetingItem and
// AppointmentItem with their recipients, attachments, body formats, PropertyAccessor (MAPI
// properties and internet headers), UserProperties, voting actions and the item events. Items keep
// everything in memory; sending, replying, forwarding and deleting do what Outlook does with them
// (raise the item and application events, copy the item, move it between folders, turn the named
// internet-header properties into the transport headers of the sent copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>What mail, meeting and appointment items share (the stand-in's common base).</summary>
    public abstract partial class OutlookItem : ItemEvents_10_Event
    {
        public const string PS_INTERNET_HEADERS = "http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/";
        public const string PR_TRANSPORT_MESSAGE_HEADERS = "http://schemas.microsoft.com/mapi/proptag/0x007D001F";
        private static int sNextId = 1;

        private string mBody = string.Empty;
        private string mSubject;

        protected OutlookItem(Application application, string messageClass)
        {
            Application = application;
            MessageClass = messageClass;
            Recipients = new Recipients(this);
            Attachments = new Attachments(this);
            PropertyAccessor = new PropertyAccessor(this);
            UserProperties = new UserProperties(this);
            Actions = new Actions();
            BodyFormat = OlBodyFormat.olFormatHTML;
            CreationTime = DateTime.Now;
            LastModificationTime = CreationTime;
            Saved = true;
        }

        public Application Application { get; private set; }
        public Application Session { get { return Application; } }
        public abstract OlObjectClass Class { get; }
        public string MessageClass { get; set; }
        public string EntryID { get; internal set; }
        public object Parent { get { return Folder; } }
        internal MAPIFolder Folder { get; set; }
        public bool Saved { get; set; }
        public bool Sent { get; internal set; }
        public bool Submitted { get; internal set; }
        public DateTime CreationTime { get; internal set; }
        public DateTime LastModificationTime { get; internal set; }
        /// <summary>
        /// Size counts only the subject, the body and the attachments, while Outlook's counts the
        /// whole stored item with its properties.
        /// </summary>
        public int Size { get { return Encoding.Unicode.GetByteCount((Subject ?? string.Empty) + Body) + Attachments.Sum(a => a.Size); } }
        public Recipients Recipients { get; private set; }
        public Attachments Attachments { get; private set; }
        public PropertyAccessor PropertyAccessor { get; private set; }
        public UserProperties UserProperties { get; private set; }
        public Actions Actions { get; private set; }
        public OlBodyFormat BodyFormat { get; set; }
        public string SenderEmailAddress { get; set; }
        public string SenderName { get; set; }
        /// <summary>"SMTP" or "EX".</summary>
        public string SenderEmailType { get; set; } = "SMTP";
        public Account SendUsingAccount { get; set; }

        public string Subject
        {
            get { return mSubject; }
            set { mSubject = value; Touch("Subject"); }
        }

        /// <summary>The plain text of the body; while an inspector shows the item it is the text of its Word editor.</summary>
        public string Body
        {
            get { return EditorText() ?? mBody; }
            set { mBody = value ?? string.Empty; ResetEditor(); Touch("Body"); }
        }

        public string HTMLBody
        {
            get
            {
                // The HTML that was set is not kept: this getter rebuilds it from the plain text,
                // one paragraph per line, while Outlook returns the stored HTML.
                var sb = new StringBuilder("<html><body>");
                foreach (string line in Body.Replace("\r\n", "\r").Split('\r'))
                    sb.Append("<p>").Append(System.Net.WebUtility.HtmlEncode(line)).Append("</p>");
                return sb.Append("</body></html>").ToString();
            }
            set
            {
                string text = System.Text.RegularExpressions.Regex.Replace(value ?? string.Empty, "</p>|<br\\s*/?>", "\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                text = System.Text.RegularExpressions.Regex.Replace(text, "<[^>]*>", string.Empty);
                Body = System.Net.WebUtility.HtmlDecode(text).TrimEnd('\r');
                BodyFormat = OlBodyFormat.olFormatHTML;
            }
        }

        public object RTFBody
        {
            get { return Encoding.ASCII.GetBytes("{\\rtf1\\ansi " + Body.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}").Replace("\r", "\\par ") + "}"); }
            // The RTF is not parsed here: Body receives the raw control words, while Outlook takes
            // the text out of the RTF.
            set { Body = Encoding.ASCII.GetString((byte[])value); BodyFormat = OlBodyFormat.olFormatRichText; }
        }

        public string To { get { return Recipients.Names(OlMailRecipientType.olTo); } }
        public string CC { get { return Recipients.Names(OlMailRecipientType.olCC); } }
        public string BCC { get { return Recipients.Names(OlMailRecipientType.olBCC); } }

        internal void Touch(string property)
        {
            Saved = false;
            LastModificationTime = DateTime.Now;
            PropertyChange?.Invoke(property);
        }

        /// <summary>The inspector that shows this item (made on first use, as Outlook does).</summary>
        public Inspector GetInspector
        {
            get
            {
                if (mInspector == null)
                    mInspector = new Inspector(Application, this);
                return mInspector;
            }
        }
        internal Inspector mInspector;

        public void Display(object Modal = null)
        {
            // Modal is ignored here, so this never waits for the window to close; Outlook blocks
            // when it is true.
            Application.ShowInspector(GetInspector);
        }

        public void Save()
        {
            bool cancel = false;
            Write?.Invoke(ref cancel);
            if (cancel)
                return;
            if (EntryID == null)
                EntryID = (sNextId++).ToString("X8") + Guid.NewGuid().ToString("N").ToUpperInvariant();
            if (Folder == null)
                Application.Session.GetDefaultFolder(DefaultFolder).Items.Store(this);
            else
                Folder.Items.Changed(this);
            Saved = true;
            AfterWrite?.Invoke();
        }

        protected virtual OlDefaultFolders DefaultFolder { get { return OlDefaultFolders.olFolderDrafts; } }

        /// <summary>Writes the item as a file: text, HTML or RTF body, or the whole item (.msg, an XML container here).</summary>
        public void SaveAs(string Path, object Type = null)
        {
            OlSaveAsType type = Type is OlSaveAsType t ? t : (Path.EndsWith(".txt", StringComparison.OrdinalIgnoreCase) ? OlSaveAsType.olTXT
                : Path.EndsWith(".htm", StringComparison.OrdinalIgnoreCase) || Path.EndsWith(".html", StringComparison.OrdinalIgnoreCase) ? OlSaveAsType.olHTML
                : Path.EndsWith(".rtf", StringComparison.OrdinalIgnoreCase) ? OlSaveAsType.olRTF : OlSaveAsType.olMSG);
            switch (type)
            {
                case OlSaveAsType.olTXT: File.WriteAllText(Path, Body, Encoding.Unicode); break;
                case OlSaveAsType.olHTML: File.WriteAllText(Path, HTMLBody, Encoding.UTF8); break;
                case OlSaveAsType.olRTF: File.WriteAllBytes(Path, (byte[])RTFBody); break;
                default: ToXml().Save(Path); break;
            }
        }

        internal XElement ToXml()
        {
            return new XElement("item", new XAttribute("class", MessageClass ?? string.Empty),
                new XElement("subject", Subject ?? string.Empty),
                new XElement("body", Body),
                new XElement("recipients", Recipients.Cast<Recipient>().Select(r => new XElement("recipient", new XAttribute("type", r.Type), r.Address))),
                new XElement("attachments", Attachments.Select(a => new XElement("attachment", a.FileName))),
                new XElement("properties", PropertyAccessor.All.Select(p => new XElement("property", new XAttribute("name", p.Key), Convert.ToString(p.Value)))),
                new XElement("userProperties", UserProperties.Select(p => new XElement("property", new XAttribute("name", p.Name), Convert.ToString(p.Value)))));
        }

        public void Close(OlInspectorClose SaveMode)
        {
            if (mInspector != null)
                mInspector.Close(SaveMode);
            else if (SaveMode == OlInspectorClose.olSave)
                Save();
        }

        /// <summary>Moves the item to Deleted Items (the source folder may cancel, as in Outlook).</summary>
        public void Delete()
        {
            bool cancel = false;
            BeforeDelete?.Invoke(this, ref cancel);
            if (cancel)
                return;
            MAPIFolder deleted = Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems);
            if (Folder != null && Folder != deleted)
            {
                if (!Folder.RaiseBeforeItemMove(this, deleted))
                    return;
                Folder.Items.Take(this);
            }
            // An item already in Deleted Items simply stays there, while Outlook deletes it for
            // good.
            if (Folder != deleted)
                deleted.Items.Store(this);
            Unload?.Invoke();
        }

        /// <summary>Copies what a response takes from its original: subject, body, properties of the conversation.</summary>
        internal T Respond<T>(T response, string prefix, ItemEvents_10_ResponseEventHandler handler) where T : OutlookItem
        {
            response.Subject = prefix + (Subject ?? string.Empty);
            response.Body = "\r\r-----Original Message-----\r" + Body;
            response.BodyFormat = BodyFormat;
            bool cancel = false;
            handler?.Invoke(response, ref cancel);
            return cancel ? null : response;
        }

        protected void RaiseReply(object response, ref bool cancel) { Reply?.Invoke(response, ref cancel); }

        /// <summary>Outlook's send: the item's own Send event, then Application.ItemSend; the sent copy goes to Sent Items.</summary>
        internal bool Transmit()
        {
            // Outlook resolves the names before it sends.
            Recipients.ResolveAll();
            bool cancel = false;
            Send?.Invoke(ref cancel);
            if (cancel)
                return false;
            if (!Application.RaiseItemSend(this))
                return false;
            Submitted = true;
            Sent = true;
            var headers = new StringBuilder();
            headers.Append("Subject: ").Append(Subject).Append("\r\n");
            foreach (var p in PropertyAccessor.All)
                if (p.Key.StartsWith(PS_INTERNET_HEADERS, StringComparison.OrdinalIgnoreCase))
                    headers.Append(p.Key.Substring(PS_INTERNET_HEADERS.Length)).Append(": ").Append(Convert.ToString(p.Value)).Append("\r\n");
            PropertyAccessor.SetProperty(PR_TRANSPORT_MESSAGE_HEADERS, headers.ToString());
            if (Folder != null)
                Folder.Items.Take(this);
            if (mInspector != null)
                mInspector.Close(OlInspectorClose.olDiscard);
            if (EntryID == null)
                EntryID = (sNextId++).ToString("X8") + Guid.NewGuid().ToString("N").ToUpperInvariant();
            Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail).Items.Store(this);
            // It has gone out: Outlook clears the submit flag of the copy in Sent Items.
            Submitted = false;
            Saved = true;
            return true;
        }

        internal void RaiseAttachmentAdd(Attachment a) { AttachmentAdd?.Invoke(a); }
        internal void RaiseAttachmentRemove(Attachment a) { AttachmentRemove?.Invoke(a); }
        internal bool RaiseBeforeAttachmentAdd(Attachment a) { bool c = false; BeforeAttachmentAdd?.Invoke(a, ref c); return !c; }
        internal bool RaiseOpen() { bool c = false; Open?.Invoke(ref c); return !c; }
        internal bool RaiseClose() { bool c = false; Close_?.Invoke(ref c); return !c; }
        internal void RaiseCustomAction(Action action, object response, ref bool cancel) { CustomAction?.Invoke(action, response, ref cancel); }
        internal void RaiseCustomPropertyChange(string name) { CustomPropertyChange?.Invoke(name); }

        public event ItemEvents_10_CancelEventHandler Open;
        public event ItemEvents_10_PlainEventHandler Read;
        public event ItemEvents_10_ResponseEventHandler Reply;
        public event ItemEvents_10_ResponseEventHandler ReplyAll;
        public event ItemEvents_10_ResponseEventHandler Forward;
        public event ItemEvents_10_CancelEventHandler Send;
        public event ItemEvents_10_CancelEventHandler Write;
        private event ItemEvents_10_CancelEventHandler Close_;
        event ItemEvents_10_CancelEventHandler ItemEvents_10_Event.Close { add { Close_ += value; } remove { Close_ -= value; } }
        public event ItemEvents_10_AttachmentEventHandler AttachmentAdd;
        public event ItemEvents_10_AttachmentEventHandler AttachmentRemove;
        public event ItemEvents_10_AttachmentEventHandler AttachmentRead;
        public event ItemEvents_10_AttachmentCancelEventHandler BeforeAttachmentAdd;
        public event ItemEvents_10_AttachmentCancelEventHandler BeforeAttachmentSave;
        public event ItemEvents_10_AttachmentCancelEventHandler BeforeAttachmentPreview;
        public event ItemEvents_10_AttachmentCancelEventHandler BeforeAttachmentRead;
        public event ItemEvents_10_AttachmentCancelEventHandler BeforeAttachmentWriteToTempFile;
        public event ItemEvents_10_CancelEventHandler BeforeCheckNames;
        public event ItemEvents_10_CustomActionEventHandler CustomAction;
        public event ItemEvents_10_PropertyChangeEventHandler CustomPropertyChange;
        public event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
        public event ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;
        public event ItemEvents_10_PlainEventHandler Unload;
        public event ItemEvents_10_CancelEventHandler BeforeAutoSave;
        public event ItemEvents_10_PlainEventHandler BeforeRead;
        public event ItemEvents_10_PlainEventHandler AfterWrite;

        internal ItemEvents_10_ResponseEventHandler ReplyHandler { get { return Reply; } }
        internal ItemEvents_10_ResponseEventHandler ReplyAllHandler { get { return ReplyAll; } }
        internal ItemEvents_10_ResponseEventHandler ForwardHandler { get { return Forward; } }

        /// <summary>Copies recipients, attachments, MAPI and user properties onto another item (used for responses and meeting requests).</summary>
        internal void CopyContentTo(OutlookItem target, bool recipients, bool attachments)
        {
            if (recipients)
                foreach (Recipient r in Recipients)
                    target.Recipients.Add(r.Address).Type = r.Type;
            if (attachments)
                foreach (Attachment a in Attachments)
                    target.Attachments.AddCopy(a);
            foreach (var p in PropertyAccessor.All)
                if (p.Key != PR_TRANSPORT_MESSAGE_HEADERS)
                    target.PropertyAccessor.SetProperty(p.Key, p.Value);
            foreach (UserProperty p in UserProperties)
                target.UserProperties.Add(p.Name, OlUserPropertyType.olText).Value = p.Value;
        }
    }

    public interface _MailItem
    {
        bool Saved { get; set; }
        void SaveAs(string Path, object Type = null);
        object Reply();
        object ReplyAll();
        object Forward();
        void Send();
    }

    public partial class MailItem : OutlookItem, _MailItem
    {
        public MailItem(Application application) : base(application, "IPM.Note")
        {
            SenderEmailAddress = application.Session.CurrentUser.Address;
            SenderName = application.Session.CurrentUser.Name;
        }

        public override OlObjectClass Class { get { return OlObjectClass.olMail; } }
        public string VotingOptions { get; set; }
        public string VotingResponse { get; set; }

        /// <summary>Sends the mail (Application.ItemSend may cancel it).</summary>
        public void Send() { Transmit(); }

        public MailItem Reply()
        {
            var response = new MailItem(Application);
            response.Recipients.Add(SenderEmailAddress ?? string.Empty);
            return Respond(response, "RE: ", ReplyHandler);
        }

        public MailItem ReplyAll()
        {
            var response = new MailItem(Application);
            response.Recipients.Add(SenderEmailAddress ?? string.Empty);
            foreach (Recipient r in Recipients)
                if (!string.Equals(r.Address, Application.Session.CurrentUser.Address, StringComparison.OrdinalIgnoreCase))
                    response.Recipients.Add(r.Address).Type = r.Type == (int)OlMailRecipientType.olBCC ? (int)OlMailRecipientType.olCC : r.Type;
            return Respond(response, "RE: ", ReplyAllHandler);
        }

        public MailItem Forward()
        {
            var forward = new MailItem(Application);
            CopyContentTo(forward, false, true);
            return Respond(forward, "FW: ", ForwardHandler);
        }

        /// <summary>The user votes with one of VotingOptions: Outlook raises CustomAction with the response it made.</summary>
        public MailItem Vote(string option)
        {
            var response = new MailItem(Application);
            response.Recipients.Add(SenderEmailAddress ?? string.Empty);
            response.Subject = option + ": " + Subject;
            response.VotingResponse = option;
            bool cancel = false;
            RaiseCustomAction(new Action(option), response, ref cancel);
            return cancel ? null : response;
        }

        object _MailItem.Reply() { return Reply(); }
        object _MailItem.ReplyAll() { return ReplyAll(); }
        object _MailItem.Forward() { return Forward(); }
    }

    public partial class MeetingItem : OutlookItem
    {
        private readonly AppointmentItem mAppointment;
        internal AppointmentItem AssociatedAppointment { get { return mAppointment; } }

        public MeetingItem(Application application, string messageClass, AppointmentItem appointment) : base(application, messageClass)
        {
            mAppointment = appointment;
            SenderEmailAddress = application.Session.CurrentUser.Address;
            SenderName = application.Session.CurrentUser.Name;
        }

        public override OlObjectClass Class
        {
            get
            {
                if (MessageClass == "IPM.Schedule.Meeting.Canceled") return OlObjectClass.olMeetingCancellation;
                if (MessageClass == "IPM.Schedule.Meeting.Resp.Neg") return OlObjectClass.olMeetingResponseNegative;
                if (MessageClass == "IPM.Schedule.Meeting.Resp.Pos") return OlObjectClass.olMeetingResponsePositive;
                if (MessageClass == "IPM.Schedule.Meeting.Resp.Tent") return OlObjectClass.olMeetingResponseTentative;
                return OlObjectClass.olMeetingRequest;
            }
        }

        public AppointmentItem GetAssociatedAppointment(bool AddToCalendar)
        {
            // AddToCalendar is ignored in this stub; Outlook adds the appointment to the calendar
            // when it is true.
            if (mAppointment == null)
                throw new InvalidOperationException("The meeting has no associated appointment.");
            return mAppointment;
        }

        public void Send() { Transmit(); }

        /// <summary>Whether this is the latest update of the meeting (a hidden property, read late-bound).</summary>
        public bool IsLatestVersion { get { return true; } }

        public MailItem Reply()
        {
            var response = new MailItem(Application);
            response.Recipients.Add(SenderEmailAddress ?? string.Empty);
            return Respond(response, "RE: ", ReplyHandler);
        }

        public MeetingItem Forward()
        {
            var forward = new MeetingItem(Application, MessageClass, null);
            CopyContentTo(forward, false, true);
            return Respond(forward, "FW: ", ForwardHandler);
        }
    }

    public partial class AppointmentItem : OutlookItem
    {
        public AppointmentItem(Application application) : base(application, "IPM.Appointment")
        {
            Start = DateTime.Now.AddHours(1);
            End = Start.AddHours(1);
            ResponseStatus = OlResponseStatus.olResponseOrganized;
            Organizer = application.Session.CurrentUser.Name;
            OrganizerAddress = application.Session.CurrentUser.Address;
        }

        internal string OrganizerAddress { get; set; }

        public override OlObjectClass Class { get { return OlObjectClass.olAppointment; } }
        protected override OlDefaultFolders DefaultFolder { get { return OlDefaultFolders.olFolderCalendar; } }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public DateTime StartUTC { get { return Start.ToUniversalTime(); } }
        public DateTime EndUTC { get { return End.ToUniversalTime(); } }
        public string Location { get; set; }
        public string Organizer { get; set; }
        public string GlobalAppointmentID { get; internal set; } = Guid.NewGuid().ToString("N").ToUpperInvariant();
        public OlMeetingStatus MeetingStatus { get; set; }
        public OlResponseStatus ResponseStatus { get; set; }

        /// <summary>Sends the meeting request (or, once MeetingStatus is olMeetingCanceled, the cancellation, and deletes the meeting) to the attendees.</summary>
        public void Send()
        {
            if (MeetingStatus == OlMeetingStatus.olNonMeeting)
                MeetingStatus = OlMeetingStatus.olMeeting;
            var meeting = new MeetingItem(Application, MeetingStatus == OlMeetingStatus.olMeetingCanceled ? "IPM.Schedule.Meeting.Canceled" : "IPM.Schedule.Meeting.Request", this);
            meeting.Subject = Subject;
            meeting.Body = Body;
            meeting.BodyFormat = BodyFormat;
            CopyContentTo(meeting, true, true);
            if (meeting.Transmit())
            {
                if (mInspector != null)
                    mInspector.Close(OlInspectorClose.olSave);
                // A cancelled meeting leaves the organizer's calendar once the cancellation is sent.
                if (MeetingStatus == OlMeetingStatus.olMeetingCanceled)
                    Delete();
                else
                    Save();
            }
        }

        /// <summary>An attendee answers a received meeting: the response is a meeting item to the organizer.</summary>
        public MeetingItem Respond(OlMeetingResponse Response, object fNoUI = null, object fAdditionalTextDialog = null)
        {
            string cls = Response == OlMeetingResponse.olMeetingDeclined ? "IPM.Schedule.Meeting.Resp.Neg"
                : Response == OlMeetingResponse.olMeetingAccepted ? "IPM.Schedule.Meeting.Resp.Pos" : "IPM.Schedule.Meeting.Resp.Tent";
            ResponseStatus = Response == OlMeetingResponse.olMeetingDeclined ? OlResponseStatus.olResponseDeclined
                : Response == OlMeetingResponse.olMeetingAccepted ? OlResponseStatus.olResponseAccepted : OlResponseStatus.olResponseTentative;
            var response = new MeetingItem(Application, cls, this);
            string prefix = Response == OlMeetingResponse.olMeetingDeclined ? "Declined: " : Response == OlMeetingResponse.olMeetingAccepted ? "Accepted: " : "Tentative: ";
            response.Subject = prefix + Subject;
            response.Recipients.Add(OrganizerAddress ?? Organizer ?? string.Empty);
            response.BodyFormat = BodyFormat;
            return response;
        }
    }

    /// <summary>A mail account of the profile.</summary>
    public partial class Account
    {
        public Account(string smtpAddress) { SmtpAddress = smtpAddress; DisplayName = smtpAddress; UserName = smtpAddress.Split('@')[0]; }
        public string UserName { get; private set; }
        public string SmtpAddress { get; private set; }
        public string DisplayName { get; private set; }
    }

    /// <summary>A voting button (Outlook's custom action).</summary>
    public partial class Action
    {
        public Action(string name) { Name = name; }
        public string Name { get; set; }
    }

    public partial class Actions : IEnumerable
    {
        private readonly List<Action> mActions = new List<Action>();
        public int Count { get { return mActions.Count; } }
        public Action this[object index] { get { return index is int i ? mActions[i - 1] : mActions.First(a => a.Name == (string)index); } }
        public Action Add() { var a = new Action(string.Empty); mActions.Add(a); return a; }
        public IEnumerator GetEnumerator() { return mActions.GetEnumerator(); }
    }
}

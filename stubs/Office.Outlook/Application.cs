// Stands in for Outlook itself and the top of its object model (Office's Outlook interop assembly):
// Application with its ItemSend/Startup/Quit events, the MAPI NameSpace with its default folders and
// address book, folders with their Items and folder events, Explorers (main windows with the
// selection and the inline response) and Inspectors (item windows with a Word editor). The public
// methods marked "host" are what Outlook and its user do; OfficeHost and the tests call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public interface _Application
    {
        Explorer ActiveExplorer();
        Inspector ActiveInspector();
        NameSpace GetNamespace(string Type);
        NameSpace Session { get; }
        Explorers Explorers { get; }
        Inspectors Inspectors { get; }
        Microsoft.Office.Core.LanguageSettings LanguageSettings { get; }
        object CreateItem(OlItemType ItemType);
        string Name { get; }
        string Version { get; }
    }

    public partial class Application : _Application
    {
        private Inspector mActiveInspector;
        private bool mInspectorIsForeground;

        static Application()
        {
            ComRelease.Install();
        }

        public Application()
        {
            Session = new NameSpace(this);
            Explorers = new Explorers(this);
            Inspectors = new Inspectors(this);
            LanguageSettings = new Microsoft.Office.Core.LanguageSettings();
            Explorers.Add(new Explorer(this, Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox)));
        }

        public string Name { get { return "Outlook"; } }
        /// <summary>
        /// A fixed version string here, while Outlook reports the build that is installed.
        /// </summary>
        public string Version { get { return "16.0.0.0"; } }
        public NameSpace Session { get; private set; }
        public Explorers Explorers { get; private set; }
        public Inspectors Inspectors { get; private set; }
        public Microsoft.Office.Core.LanguageSettings LanguageSettings { get; private set; }

        /// <summary>
        /// The Type argument is ignored and the one session always comes back; Outlook supports
        /// only "MAPI".
        /// </summary>
        public NameSpace GetNamespace(string Type) { return Session; }
        /// <summary>
        /// This stub always gives the first explorer, while Outlook gives the topmost one, which
        /// need not be the first.
        /// </summary>
        public Explorer ActiveExplorer() { return Explorers.Count > 0 ? Explorers[1] : null; }
        public Inspector ActiveInspector() { return mActiveInspector; }

        /// <summary>
        /// Every item type other than an appointment gives a MailItem here, while Outlook creates
        /// the matching item, such as a contact or a task.
        /// </summary>
        public object CreateItem(OlItemType ItemType)
        {
            if (ItemType == OlItemType.olAppointmentItem)
                return new AppointmentItem(this);
            return new MailItem(this);
        }

        public event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        public event ApplicationEvents_11_StartupEventHandler Startup;
        public event ApplicationEvents_11_QuitEventHandler Quit;

        internal bool RaiseItemSend(object item)
        {
            bool cancel = false;
            ItemSend?.Invoke(item, ref cancel);
            return !cancel;
        }

        /// <summary>host: Outlook has loaded its add-ins and finished starting.</summary>
        public void RaiseStartup() { Startup?.Invoke(); }

        /// <summary>host: Outlook closes.</summary>
        public void RaiseQuit()
        {
            foreach (Inspector i in Inspectors.ToList())
                i.Close(OlInspectorClose.olDiscard);
            Quit?.Invoke();
        }

        /// <summary>host: the window that has the focus -- the active inspector or the explorer (what ribbon callbacks get as context).</summary>
        public object ActiveWindow
        {
            get { return mInspectorIsForeground && mActiveInspector != null ? (object)mActiveInspector : ActiveExplorer(); }
        }

        /// <summary>
        /// host: a sent mail or meeting arrives in this user's Inbox (as its recipient gets it): a
        /// received copy with its transport headers; a meeting request also gets a received
        /// appointment in the Calendar, and a cancellation marks that appointment cancelled.
        /// </summary>
        public OutlookItem Deliver(OutlookItem sent)
        {
            OutlookItem received;
            if (sent is MeetingItem meeting)
            {
                AppointmentItem appointment = null;
                AppointmentItem organizers = meeting.AssociatedAppointment;
                if (organizers != null)
                {
                    appointment = Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items.Cast<object>().OfType<AppointmentItem>()
                        .FirstOrDefault(a => a.GlobalAppointmentID == organizers.GlobalAppointmentID && a != organizers);
                    if (appointment == null)
                    {
                        appointment = new AppointmentItem(this) { Subject = organizers.Subject, Start = organizers.Start, End = organizers.End, Location = organizers.Location, Organizer = organizers.Organizer, OrganizerAddress = organizers.OrganizerAddress };
                        sent.CopyContentTo(appointment, true, true);
                        appointment.GlobalAppointmentID = organizers.GlobalAppointmentID;
                        appointment.ResponseStatus = OlResponseStatus.olResponseNotResponded;
                        appointment.MeetingStatus = OlMeetingStatus.olMeetingReceived;
                        appointment.Body = organizers.Body;
                        appointment.Save();
                    }
                    if (meeting.MessageClass == "IPM.Schedule.Meeting.Canceled")
                        appointment.MeetingStatus = OlMeetingStatus.olMeetingReceivedAndCanceled;
                }
                received = new MeetingItem(this, meeting.MessageClass, appointment);
            }
            else
                received = new MailItem(this);
            received.Subject = sent.Subject;
            received.Body = sent.Body;
            received.BodyFormat = sent.BodyFormat;
            received.SenderEmailAddress = sent.SenderEmailAddress;
            received.SenderName = sent.SenderName;
            sent.CopyContentTo(received, true, true);
            received.PropertyAccessor.SetProperty(OutlookItem.PR_TRANSPORT_MESSAGE_HEADERS, sent.PropertyAccessor.GetProperty(OutlookItem.PR_TRANSPORT_MESSAGE_HEADERS));
            if (sent is MailItem sentMail)
                ((MailItem)received).VotingOptions = sentMail.VotingOptions;
            received.Sent = true;
            received.EntryID = Guid.NewGuid().ToString("N").ToUpperInvariant();
            Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox).Items.Store(received);
            received.Saved = true;
            return received;
        }

        internal void ShowInspector(Inspector inspector)
        {
            if (!Inspectors.Contains(inspector))
            {
                Inspectors.Open(inspector);
            }
            ActivateInspector(inspector);
        }

        internal void ActivateInspector(Inspector inspector)
        {
            if (mActiveInspector != null && mActiveInspector != inspector)
                mActiveInspector.RaiseDeactivate();
            mActiveInspector = inspector;
            mInspectorIsForeground = true;
            inspector.RaiseActivate();
        }

        internal void InspectorClosed(Inspector inspector)
        {
            if (mActiveInspector == inspector)
            {
                mActiveInspector = Inspectors.LastOrDefault();
                mInspectorIsForeground = false;
                if (ActiveExplorer() != null)
                    ActiveExplorer().Activate();
            }
        }

        internal void ExplorerActivated()
        {
            mInspectorIsForeground = false;
        }
    }

    public partial class NameSpace
    {
        private readonly Dictionary<OlDefaultFolders, MAPIFolder> mFolders = new Dictionary<OlDefaultFolders, MAPIFolder>();

        internal NameSpace(Application application)
        {
            Application = application;
            string user = Environment.UserName;
            CurrentUser = new Recipient(application, user) { Address = user + "@" + Environment.MachineName.ToLowerInvariant() + ".local" };
            AddressBook = new AddressBook(application);
            DefaultStore = new Store();
            foreach (OlDefaultFolders f in Enum.GetValues(typeof(OlDefaultFolders)))
                mFolders[f] = new MAPIFolder(application, f) { Store = DefaultStore };
            DefaultStore.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x35E20102", HexToBytes(mFolders[OlDefaultFolders.olFolderOutbox].EntryID));
        }

        public Application Application { get; private set; }
        public Recipient CurrentUser { get; private set; }
        /// <summary>host: the entries Recipient.Resolve finds (contacts, distribution lists, Exchange users).</summary>
        public AddressBook AddressBook { get; private set; }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) { return mFolders[FolderType]; }

        /// <summary>The message store: its PR_IPM_OUTBOX_ENTRYID names the Outbox.</summary>
        public Store DefaultStore { get; internal set; }

        public Recipient CreateRecipient(string RecipientName) { return new Recipient(Application, RecipientName); }

        public AddressEntry GetAddressEntryFromID(string ID)
        {
            AddressEntry e = AddressBook.FindById(ID);
            if (e == null)
                throw new System.Runtime.InteropServices.COMException("The address entry could not be found.");
            return e;
        }

        /// <summary>
        /// The store argument is ignored and only the default folders are searched here, while
        /// Outlook looks the item up in the given store.
        /// </summary>
        public object GetItemFromID(string EntryIDItem, object EntryIDStore = null)
        {
            foreach (MAPIFolder f in mFolders.Values)
                foreach (object item in f.Items)
                    if (((OutlookItem)item).EntryID == EntryIDItem)
                        return item;
            throw new System.Runtime.InteropServices.COMException("The item could not be found.");
        }
    }

    public partial class NameSpace
    {
        private static byte[] HexToBytes(string hex)
        {
            var b = new byte[hex.Length / 2];
            for (int i = 0; i < b.Length; i++) b[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return b;
        }
    }

    public partial class Store
    {
        internal Store() { PropertyAccessor = new PropertyAccessor(null); }
        public PropertyAccessor PropertyAccessor { get; private set; }
    }

    /// <summary>host: the address book that resolves recipients.</summary>
    public partial class AddressBook
    {
        private readonly Application mApplication;
        private readonly List<AddressEntry> mEntries = new List<AddressEntry>();

        internal AddressBook(Application application) { mApplication = application; }

        public AddressEntry Add(string name, string address, OlAddressEntryUserType type)
        {
            var e = new AddressEntry(mApplication, name, address, type);
            mEntries.Add(e);
            return e;
        }

        internal AddressEntry FindById(string id) { return mEntries.FirstOrDefault(e => e.ID == id); }

        internal AddressEntry Find(string nameOrAddress)
        {
            return mEntries.FirstOrDefault(e => string.Equals(e.Name, nameOrAddress, StringComparison.OrdinalIgnoreCase)
                || string.Equals(e.Address, nameOrAddress, StringComparison.OrdinalIgnoreCase));
        }
    }

    public partial class MAPIFolder
    {
        internal MAPIFolder(Application application, OlDefaultFolders type)
        {
            Application = application;
            FolderType = type;
            Name = type.ToString().Substring("olFolder".Length);
            Items = new Items(this);
            EntryID = "00000000" + ((int)type).ToString("X2");
        }

        public Application Application { get; private set; }
        internal OlDefaultFolders FolderType { get; private set; }
        public string Name { get; private set; }
        public string EntryID { get; private set; }
        public string FolderPath { get { return "\\\\" + Application.Session.CurrentUser.Address + "\\" + Name; } }
        public string FullFolderPath { get { return FolderPath; } }
        public Store Store { get; internal set; }
        public Items Items { get; private set; }
        public OlItemType DefaultItemType { get { return FolderType == OlDefaultFolders.olFolderCalendar ? OlItemType.olAppointmentItem : OlItemType.olMailItem; } }

        public event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;
        public event MAPIFolderEvents_12_BeforeFolderMoveEventHandler BeforeFolderMove;

        internal bool RaiseBeforeItemMove(object item, MAPIFolder moveTo)
        {
            bool cancel = false;
            BeforeItemMove?.Invoke(item, moveTo, ref cancel);
            return !cancel;
        }
    }

    public partial class Items : IEnumerable
    {
        private readonly List<object> mList = new List<object>();

        internal Items(MAPIFolder folder) { Parent = folder; }

        public MAPIFolder Parent { get; private set; }
        public int Count { get { return mList.Count; } }
        public object this[object Index] { get { return mList[Convert.ToInt32(Index) - 1]; } }

        public event ItemsEvents_ItemAddEventHandler ItemAdd;
        public event ItemsEvents_ItemChangeEventHandler ItemChange;
        public event ItemsEvents_ItemRemoveEventHandler ItemRemove;

        internal void Store(OutlookItem item)
        {
            if (item.Folder == Parent && mList.Contains(item))
                return;
            item.Folder = Parent;
            mList.Add(item);
            ItemAdd?.Invoke(item);
        }

        internal void Changed(OutlookItem item) { ItemChange?.Invoke(item); }

        internal void Take(OutlookItem item)
        {
            if (mList.Remove(item))
            {
                item.Folder = null;
                ItemRemove?.Invoke();
            }
        }

        public IEnumerator GetEnumerator() { return mList.ToList().GetEnumerator(); }
    }

    public partial class Explorers : IEnumerable
    {
        private readonly List<Explorer> mList = new List<Explorer>();
        private readonly Application mApplication;

        internal Explorers(Application application) { mApplication = application; }

        public int Count { get { return mList.Count; } }
        public Explorer this[object Index] { get { return mList[Convert.ToInt32(Index) - 1]; } }
        internal void Add(Explorer e) { mList.Add(e); }
        public IEnumerator GetEnumerator() { return mList.GetEnumerator(); }

        /// <summary>
        /// This stub never raises this event, since no explorer is added after the first, while
        /// Outlook raises it for each new explorer window.
        /// </summary>
        public event ExplorersEvents_NewExplorerEventHandler NewExplorer;
    }

    public partial class Inspectors : IEnumerable<Inspector>
    {
        private readonly List<Inspector> mList = new List<Inspector>();
        private readonly Application mApplication;

        internal Inspectors(Application application) { mApplication = application; }

        public int Count { get { return mList.Count; } }
        public Inspector this[object Index] { get { return mList[Convert.ToInt32(Index) - 1]; } }

        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        internal void Open(Inspector inspector)
        {
            mList.Add(inspector);
            NewInspector?.Invoke(inspector);
        }

        internal void Closed(Inspector inspector) { mList.Remove(inspector); }

        public IEnumerator<Inspector> GetEnumerator() { return mList.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial class Selection : IEnumerable
    {
        private readonly List<object> mList;

        internal Selection(IEnumerable<object> items) { mList = items.ToList(); }

        public int Count { get { return mList.Count; } }
        [System.Runtime.CompilerServices.IndexerName("Items")]
        public object this[object Index] { get { return Item(Index); } }
        public object Item(object Index) { return mList[Convert.ToInt32(Index) - 1]; }
        public IEnumerator GetEnumerator() { return mList.GetEnumerator(); }
    }

    public interface _Explorer
    {
        Selection Selection { get; }
        MAPIFolder CurrentFolder { get; }
        string Caption { get; }
    }

    public partial class Explorer : _Explorer
    {
        private List<object> mSelected = new List<object>();

        internal Explorer(Application application, MAPIFolder folder)
        {
            Application = application;
            CurrentFolder = folder;
        }

        public Application Application { get; private set; }
        public MAPIFolder CurrentFolder { get; private set; }
        public string Caption { get { return CurrentFolder.Name + " - " + Application.Session.CurrentUser.Address + " - Outlook"; } }
        public Selection Selection { get { return new Selection(mSelected); } }
        /// <summary>The reply being written in the reading pane (read by late binding, as in Outlook).</summary>
        public object ActiveInlineResponse { get; private set; }
        public object ActiveInlineResponseWordEditor { get { return ActiveInlineResponse is OutlookItem item ? item.Editor : null; } }

        public event ExplorerEvents_10_ActivateEventHandler Activate_;
        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        public event ExplorerEvents_10_InlineResponseEventHandler InlineResponse;
        public event ExplorerEvents_10_InlineResponseCloseEventHandler InlineResponseClose;
        public event ExplorerEvents_10_BeforeFolderSwitchEventHandler BeforeFolderSwitch;

        /// <summary>host: the user brings the main window to the front.</summary>
        public void Activate()
        {
            Application.ExplorerActivated();
            Activate_?.Invoke();
        }

        /// <summary>host: the user opens a folder.</summary>
        public bool SelectFolder(MAPIFolder folder)
        {
            bool cancel = false;
            BeforeFolderSwitch?.Invoke(folder, ref cancel);
            if (cancel)
                return false;
            CurrentFolder = folder;
            Select();
            return true;
        }

        /// <summary>host: the user selects items in the current folder.</summary>
        public void Select(params object[] items)
        {
            mSelected = items.ToList();
            SelectionChange?.Invoke();
        }

        /// <summary>host: the user starts an inline reply in the reading pane.</summary>
        public void StartInlineResponse(OutlookItem response)
        {
            ActiveInlineResponse = response;
            InlineResponse?.Invoke(response);
        }

        /// <summary>host: the inline reply is sent or discarded.</summary>
        public void CloseInlineResponse()
        {
            ActiveInlineResponse = null;
            InlineResponseClose?.Invoke();
        }
    }

    public interface _Inspector
    {
        object CurrentItem { get; }
        object WordEditor { get; }
        string Caption { get; }
    }

    public partial class Inspector : _Inspector
    {
        internal Inspector(Application application, OutlookItem item)
        {
            Application = application;
            CurrentItem = item;
            Handle = new IntPtr(0x10000 + System.Threading.Interlocked.Increment(ref sNextHandle));
        }

        private static int sNextHandle;

        public Application Application { get; private set; }
        public object CurrentItem { get; private set; }
        /// <summary>host: the window handle Outlook gives this inspector (what IOleWindow.GetWindow answers).</summary>
        public IntPtr Handle { get; private set; }
        public string Caption { get { return (string.IsNullOrEmpty(((OutlookItem)CurrentItem).Subject) ? "Untitled" : ((OutlookItem)CurrentItem).Subject) + " - " + (CurrentItem is AppointmentItem ? "Appointment" : CurrentItem is MeetingItem ? "Meeting" : "Message"); } }
        public OlEditorType EditorType { get { return OlEditorType.olEditorWord; } }
        public bool IsWordMail() { return true; }
        public object WordEditor { get { return ((OutlookItem)CurrentItem).Editor; } }

        public event InspectorEvents_10_ActivateEventHandler Activate_;
        public event InspectorEvents_10_ActivateEventHandler Deactivate;
        public event InspectorEvents_10_CloseEventHandler Close_;
        public event InspectorEvents_10_BeforeSizeEventHandler BeforeSize;
        public event InspectorEvents_10_BeforeSizeEventHandler BeforeMaximize;
        public event InspectorEvents_10_BeforeSizeEventHandler BeforeMinimize;

        /// <summary>host: the user resizes ("size"), maximizes or minimizes the inspector window; false when cancelled.</summary>
        public bool Resize(string how)
        {
            bool cancel = false;
            if (how == "maximize") BeforeMaximize?.Invoke(ref cancel);
            else if (how == "minimize") BeforeMinimize?.Invoke(ref cancel);
            else BeforeSize?.Invoke(ref cancel);
            return !cancel;
        }

        internal void RaiseActivate() { Activate_?.Invoke(); }
        internal void RaiseDeactivate() { Deactivate?.Invoke(); }

        /// <summary>host: the user brings this inspector to the front.</summary>
        public void Activate() { Application.ActivateInspector(this); }

        /// <summary>
        /// Modal is ignored here, while in Outlook a true value shows the window modally.
        /// </summary>
        public void Display(object Modal = null) { Application.ShowInspector(this); }

        public void Close(OlInspectorClose SaveMode)
        {
            var item = (OutlookItem)CurrentItem;
            if (!item.RaiseClose())
                return;
            if (SaveMode == OlInspectorClose.olSave)
                item.Save();
            Close_?.Invoke();
            item.mInspector = null;
            item.CloseEditor();
            Application.Inspectors.Closed(this);
            Application.InspectorClosed(this);
        }
    }
}

// Stands in for the parts of an Outlook item in Office's Outlook interop assembly: Attachments and
// Attachment (the file's bytes are kept, so SaveAsFile writes them back), Recipients and Recipient
// with their address entries (SMTP users, contacts, distribution lists), PropertyAccessor (MAPI
// properties by schema name) and UserProperties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public partial class Attachments : IEnumerable<Attachment>
    {
        private readonly List<Attachment> mList = new List<Attachment>();
        private readonly OutlookItem mItem;

        internal Attachments(OutlookItem item) { mItem = item; }

        public int Count { get { return mList.Count; } }
        public object Parent { get { return mItem; } }
        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Attachment this[object Index] { get { return Item(Index); } }
        public Attachment Item(object Index) { return mList[Convert.ToInt32(Index) - 1]; }

        /// <summary>Attaches a file (or an item): BeforeAttachmentAdd may refuse it, then AttachmentAdd is raised.</summary>
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            Attachment a;
            if (Source is OutlookItem embedded)
            {
                a = new Attachment(this, (embedded.Subject ?? "item") + ".msg", OlAttachmentType.olEmbeddeditem, System.Text.Encoding.UTF8.GetBytes(embedded.ToXml().ToString()));
            }
            else
            {
                string path = (string)Source;
                a = new Attachment(this, System.IO.Path.GetFileName(path), Type is OlAttachmentType t ? t : OlAttachmentType.olByValue, File.ReadAllBytes(path));
                a.PathName = path;
            }
            if (DisplayName is string name && name.Length > 0)
                a.DisplayName = name;
            a.Index = mList.Count + 1;
            if (!mItem.RaiseBeforeAttachmentAdd(a))
                throw new System.Runtime.InteropServices.COMException("The attachment was refused.");
            if (Position is int pos && pos >= 1 && pos <= mList.Count)
                mList.Insert(pos - 1, a);
            else
                mList.Add(a);
            Renumber();
            mItem.Touch("Attachments");
            mItem.RaiseAttachmentAdd(a);
            return a;
        }

        internal void AddCopy(Attachment source)
        {
            var a = new Attachment(this, source.FileName, source.Type, source.Content) { DisplayName = source.DisplayName, PathName = source.PathName };
            mList.Add(a);
            Renumber();
        }

        public void Remove(int Index)
        {
            Attachment a = mList[Index - 1];
            mList.RemoveAt(Index - 1);
            Renumber();
            mItem.Touch("Attachments");
            mItem.RaiseAttachmentRemove(a);
        }

        internal void Delete(Attachment a) { Remove(mList.IndexOf(a) + 1); }

        private void Renumber() { for (int i = 0; i < mList.Count; i++) mList[i].Index = i + 1; }

        public IEnumerator<Attachment> GetEnumerator() { return mList.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial class Attachment
    {
        private readonly Attachments mOwner;

        internal Attachment(Attachments owner, string fileName, OlAttachmentType type, byte[] content)
        {
            mOwner = owner;
            FileName = fileName;
            DisplayName = fileName;
            Type = type;
            Content = content;
            // An attachment's PropertyAccessor starts empty here, so GetProperty throws until
            // SetProperty has stored a value, unlike Outlook, which reports the attachment's
            // stored MAPI properties.
            PropertyAccessor = new PropertyAccessor(null);
        }

        internal byte[] Content { get; private set; }
        public string FileName { get; private set; }
        public string DisplayName { get; set; }
        public string PathName { get; internal set; }
        public OlAttachmentType Type { get; private set; }
        public int Index { get; internal set; }
        public int Position { get { return Index; } }
        public int Size { get { return Content.Length; } }
        public object Parent { get { return mOwner.Parent; } }
        public PropertyAccessor PropertyAccessor { get; private set; }

        public void SaveAsFile(string Path) { File.WriteAllBytes(Path, Content); }

        private string mTemporaryFilePath;

        /// <summary>The copy of the attachment Outlook keeps in its temporary folder (a hidden property, read late-bound).</summary>
        public string GetTemporaryFilePath
        {
            get
            {
                if (mTemporaryFilePath == null)
                {
                    string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "OutlookStandIn", Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(dir);
                    mTemporaryFilePath = System.IO.Path.Combine(dir, FileName);
                    File.WriteAllBytes(mTemporaryFilePath, Content);
                }
                return mTemporaryFilePath;
            }
        }
        public void Delete() { mOwner.Delete(this); }
    }

    public partial class Recipients : IEnumerable
    {
        private readonly List<Recipient> mList = new List<Recipient>();
        private readonly OutlookItem mItem;

        internal Recipients(OutlookItem item) { mItem = item; }

        public int Count { get { return mList.Count; } }
        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Recipient this[object Index] { get { return Item(Index); } }
        public Recipient Item(object Index) { return mList[Convert.ToInt32(Index) - 1]; }

        public Recipient Add(string Name)
        {
            var r = new Recipient(mItem.Application, Name);
            mList.Add(r);
            mItem.Touch("To");
            return r;
        }

        public void Remove(int Index) { mList.RemoveAt(Index - 1); mItem.Touch("To"); }

        public bool ResolveAll() { return mList.All(r => r.Resolve()); }

        internal string Names(OlMailRecipientType type)
        {
            return string.Join("; ", mList.Where(r => r.Type == (int)type).Select(r => r.Name));
        }

        public IEnumerator GetEnumerator() { return mList.ToList().GetEnumerator(); }
    }

    public partial class Recipient
    {
        private readonly Application mApplication;

        internal Recipient(Application application, string name)
        {
            mApplication = application;
            Name = name;
            Address = name;
            Type = (int)OlMailRecipientType.olTo;
            PropertyAccessor = new PropertyAccessor(null);
        }

        public string Name { get; set; }
        public string Address { get; set; }
        /// <summary>An OlMailRecipientType value (an int in Outlook's object model).</summary>
        public int Type { get; set; }
        public PropertyAccessor PropertyAccessor { get; private set; }
        public bool Resolved { get; private set; }

        /// <summary>Looks the name up in the address book (contacts and distribution lists), else takes it as an SMTP address.</summary>
        public bool Resolve()
        {
            AddressEntry found = mApplication.Session.AddressBook.Find(Name);
            if (found != null)
            {
                Name = found.Name;
                Address = found.Address;
            }
            else if (Address.Contains("@"))
                found = new AddressEntry(mApplication, Name, Address, OlAddressEntryUserType.olSmtpAddressEntry);
            mAddressEntry = found;
            Resolved = found != null;
            return Resolved;
        }

        private AddressEntry mAddressEntry;
        public AddressEntry AddressEntry
        {
            get { if (mAddressEntry == null && !Resolved) Resolve(); return mAddressEntry; }
            private set { mAddressEntry = value; }
        }
    }

    public partial class AddressEntry
    {
        private readonly Application mApplication;

        public AddressEntry(Application application, string name, string address, OlAddressEntryUserType type)
        {
            mApplication = application;
            Name = name;
            Address = address;
            AddressEntryUserType = type;
            Members = new AddressEntries();
            PropertyAccessor = new PropertyAccessor(null);
            ID = "00000000812B1FA4BEA310199D6E00DD010F540200000190" + BitConverter.ToString(System.Text.Encoding.Unicode.GetBytes(address ?? string.Empty)).Replace("-", string.Empty);
        }

        public string ID { get; private set; }
        public PropertyAccessor PropertyAccessor { get; private set; }

        public string Name { get; set; }
        public string Address { get; set; }
        public string Type { get { return AddressEntryUserType == OlAddressEntryUserType.olExchangeUserAddressEntry ? "EX" : "SMTP"; } }
        public OlAddressEntryUserType AddressEntryUserType { get; set; }
        public AddressEntries Members { get; private set; }

        public ExchangeUser GetExchangeUser()
        {
            return AddressEntryUserType == OlAddressEntryUserType.olExchangeUserAddressEntry || AddressEntryUserType == OlAddressEntryUserType.olExchangeRemoteUserAddressEntry
                ? new ExchangeUser(this) : null;
        }

        public ExchangeDistributionList GetExchangeDistributionList()
        {
            return AddressEntryUserType == OlAddressEntryUserType.olExchangeDistributionListAddressEntry ? new ExchangeDistributionList(this) : null;
        }

        public ContactItem GetContact()
        {
            // This builds a new ContactItem holding only FullName and Email1Address from the
            // entry, unlike Outlook, which returns the contact item kept in the store.
            return AddressEntryUserType == OlAddressEntryUserType.olOutlookContactAddressEntry ? new ContactItem { FullName = Name, Email1Address = Address } : null;
        }
    }

    public partial class AddressEntries : IEnumerable
    {
        internal readonly List<AddressEntry> List = new List<AddressEntry>();
        public int Count { get { return List.Count; } }
        public AddressEntry this[object Index] { get { return List[Convert.ToInt32(Index) - 1]; } }
        public AddressEntry Add(AddressEntry entry) { List.Add(entry); return entry; }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public partial class ExchangeUser
    {
        private readonly AddressEntry mEntry;
        internal ExchangeUser(AddressEntry entry) { mEntry = entry; }
        public string Name { get { return mEntry.Name; } }
        public string PrimarySmtpAddress { get { return mEntry.Address; } }
    }

    public partial class ExchangeDistributionList
    {
        private readonly AddressEntry mEntry;
        internal ExchangeDistributionList(AddressEntry entry) { mEntry = entry; }
        public string Name { get { return mEntry.Name; } }
        public string PrimarySmtpAddress { get { return mEntry.Address; } }
        public AddressEntries GetExchangeDistributionListMembers() { return mEntry.Members; }
    }

    public partial class ContactItem
    {
        public ContactItem() { PropertyAccessor = new PropertyAccessor(null); }
        public string FullName { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }
        public PropertyAccessor PropertyAccessor { get; private set; }
    }

    public partial class DistListItem
    {
        private readonly AddressEntry mEntry;
        internal DistListItem(AddressEntry entry) { mEntry = entry; }
        public string DLName { get { return mEntry.Name; } }
        public int MemberCount { get { return mEntry.Members.Count; } }
        public Recipient GetMember(int Index)
        {
            AddressEntry m = mEntry.Members[Index];
            var r = new Recipient(null, m.Name) { Address = m.Address };
            return r;
        }
    }

    /// <summary>MAPI properties by their schema names (proptag, named string, id); internet headers are named strings in PS_INTERNET_HEADERS.</summary>
    public partial class PropertyAccessor
    {
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly OutlookItem mItem;

        internal PropertyAccessor(OutlookItem item) { mItem = item; }

        /// <summary>host: every property set on the item.</summary>
        public IEnumerable<KeyValuePair<string, object>> All { get { return mValues.ToList(); } }

        public object GetProperty(string SchemaName)
        {
            object value;
            if (mValues.TryGetValue(SchemaName, out value))
                return value;
            throw new System.Runtime.InteropServices.COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.");
        }

        public void SetProperty(string SchemaName, object Value)
        {
            mValues[SchemaName] = Value;
            if (mItem != null)
                mItem.Touch(SchemaName);
        }

        /// <summary>A binary property (byte[]) as the hex string Outlook's entry IDs use.</summary>
        public string BinaryToString(object Value)
        {
            return BitConverter.ToString((byte[])Value).Replace("-", string.Empty);
        }

        public void DeleteProperty(string SchemaName)
        {
            if (!mValues.Remove(SchemaName))
                throw new System.Runtime.InteropServices.COMException("The property \"" + SchemaName + "\" cannot be deleted.");
            if (mItem != null)
                mItem.Touch(SchemaName);
        }
    }

    public partial class UserProperties : IEnumerable<UserProperty>
    {
        private readonly List<UserProperty> mList = new List<UserProperty>();
        private readonly OutlookItem mItem;

        internal UserProperties(OutlookItem item) { mItem = item; }

        public int Count { get { return mList.Count; } }
        public UserProperty this[object Index] { get { return Index is string s ? Find(s) : mList[Convert.ToInt32(Index) - 1]; } }

        public UserProperty Find(string Name, object Custom = null)
        {
            return mList.FirstOrDefault(p => string.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Type is ignored here, so every new property starts as an empty string, unlike Outlook,
        /// which gives the property the default value of its declared type.
        /// </summary>
        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            UserProperty p = Find(Name);
            if (p == null)
            {
                p = new UserProperty(this, Name);
                mList.Add(p);
            }
            return p;
        }

        internal void Changed(UserProperty p)
        {
            mItem.Touch(p.Name);
            mItem.RaiseCustomPropertyChange(p.Name);
        }

        internal void Remove(UserProperty p) { mList.Remove(p); mItem.Touch(p.Name); }

        public IEnumerator<UserProperty> GetEnumerator() { return mList.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial class UserProperty
    {
        private readonly UserProperties mOwner;
        private object mValue = string.Empty;

        internal UserProperty(UserProperties owner, string name) { mOwner = owner; Name = name; }

        public string Name { get; private set; }
        public object Value { get { return mValue; } set { mValue = value; mOwner.Changed(this); } }
        public void Delete() { mOwner.Remove(this); }
    }
}

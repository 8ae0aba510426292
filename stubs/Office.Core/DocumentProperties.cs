// Stand-in for Office's DocumentProperties / DocumentProperty (office.dll, Microsoft.Office.Core):
// a document's built-in or custom properties kept in memory and saved with the document by
// OfficeStandIn.DocumentStore.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Office.Core
{
    public partial class DocumentProperties : IEnumerable
    {
        internal readonly List<DocumentProperty> items = new List<DocumentProperty>();
        internal readonly bool builtIn;

        public DocumentProperties(object parent, bool builtIn)
        {
            Parent = parent;
            this.builtIn = builtIn;
        }

        public object Parent { get; private set; }

        public int Count { get { return items.Count; } }

        /// <summary>1-based index or name (names compare without case, as Office does).</summary>
        public DocumentProperty this[object Index]
        {
            get
            {
                if (Index is int)
                {
                    int i = (int)Index;
                    if (i < 1 || i > items.Count) throw new ArgumentException("Invalid property index " + i);
                    return items[i - 1];
                }
                DocumentProperty p = Find(Convert.ToString(Index));
                if (p == null) throw new ArgumentException("Invalid property name " + Index);
                return p;
            }
        }

        public DocumentProperty Add(string Name, bool LinkToContent, object Type = null, object Value = null, object LinkSource = null)
        {
            if (Find(Name) != null) throw new ArgumentException("A property named " + Name + " already exists");
            MsoDocProperties type = (Type == null || Type == System.Type.Missing || Type is Missing) ? MsoDocProperties.msoPropertyTypeString : (MsoDocProperties)Convert.ToInt32(Type);
            DocumentProperty p = new DocumentProperty(this, Name, type, (Value is Missing) ? null : Value);
            items.Add(p);
            Changed();
            return p;
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

        /// <summary>Host side: the property of that name or null.</summary>
        public DocumentProperty Find(string name)
        {
            foreach (DocumentProperty p in items)
            {
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p;
            }
            return null;
        }

        /// <summary>Host side: sets (adding when absent) a property without marking the document changed.</summary>
        public void SetValue(string name, object value, MsoDocProperties type)
        {
            DocumentProperty p = Find(name);
            if (p == null) { p = new DocumentProperty(this, name, type, value); items.Add(p); }
            else p.value = value;
        }

        internal void Remove(DocumentProperty p) { items.Remove(p); Changed(); }

        /// <summary>Raised when a property is added, changed or deleted (the document becomes unsaved).</summary>
        public event EventHandler PropertiesChanged;

        internal void Changed() { if (PropertiesChanged != null) PropertiesChanged(this, EventArgs.Empty); }
    }

    public partial class DocumentProperty
    {
        private readonly DocumentProperties owner;
        internal object value;

        internal DocumentProperty(DocumentProperties owner, string name, MsoDocProperties type, object value)
        {
            this.owner = owner;
            Name = name;
            Type = type;
            this.value = value;
        }

        public string Name { get; set; }

        public MsoDocProperties Type { get; set; }

        public bool LinkToContent { get { return false; } }

        public object Parent { get { return owner; } }

        /// <summary>Late bound as in the interop assembly; reading a value that was never set throws, as Office does.</summary>
        public dynamic Value
        {
            get
            {
                if (value == null) throw new InvalidOperationException("Value of '" + Name + "' is not set");
                return value;
            }
            set
            {
                this.value = value;
                owner.Changed();
            }
        }

        /// <summary>Host side: the value, null when never set (Value throws then, as in Office).</summary>
        public object RawValue { get { return value; } }

        public void Delete()
        {
            if (owner.builtIn) throw new InvalidOperationException("Built-in properties cannot be deleted");
            owner.Remove(this);
        }
    }
}

// Stand-in for Office's custom XML parts (office.dll: CustomXMLParts, CustomXMLPart,
// CustomXMLNode, CustomXMLNodes): parts held in memory as XmlDocuments, saved with the document by
// OfficeStandIn.DocumentStore. Nodes are live: setting Text changes the part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Microsoft.Office.Core
{
    public delegate void _CustomXMLPartsEvents_PartAfterAddEventHandler(CustomXMLPart NewPart);
    public delegate void _CustomXMLPartsEvents_PartBeforeDeleteEventHandler(CustomXMLPart OldPart);
    public delegate void _CustomXMLPartsEvents_PartAfterLoadEventHandler(CustomXMLPart Part);

    public partial class CustomXMLParts : IEnumerable
    {
        internal readonly List<CustomXMLPart> items;

        public CustomXMLParts(object parent) : this(parent, new List<CustomXMLPart>()) { }

        private CustomXMLParts(object parent, List<CustomXMLPart> items)
        {
            Parent = parent;
            this.items = items;
        }

        public object Parent { get; private set; }

        public int Count { get { return items.Count; } }

        /// <summary>1-based index, as in Office.</summary>
        public CustomXMLPart this[object Index]
        {
            get
            {
                int i = Convert.ToInt32(Index);
                // An index outside 1..Count throws ArgumentException in this stub, where Office
                // raises a COMException.
                if (i < 1 || i > items.Count) throw new ArgumentException("Invalid part index " + i);
                return items[i - 1];
            }
        }

        public event _CustomXMLPartsEvents_PartAfterAddEventHandler PartAfterAdd;
        public event _CustomXMLPartsEvents_PartBeforeDeleteEventHandler PartBeforeDelete;
        public event _CustomXMLPartsEvents_PartAfterLoadEventHandler PartAfterLoad;

        /// <summary>
        /// SchemaCollection is ignored in this stub, while Office uses that schema collection to
        /// validate the new part.
        /// </summary>
        public CustomXMLPart Add(string XML = "", object SchemaCollection = null)
        {
            CustomXMLPart part = new CustomXMLPart(this, "{" + Guid.NewGuid().ToString().ToUpper() + "}", false);
            if (!string.IsNullOrEmpty(XML)) part.LoadXML(XML);
            items.Add(part);
            if (PartAfterAdd != null) PartAfterAdd(part);
            if (Changed != null) Changed(this, EventArgs.Empty);
            return part;
        }

        public CustomXMLPart SelectByID(string Id)
        {
            foreach (CustomXMLPart p in items)
            {
                if (string.Equals(p.Id, Id, StringComparison.OrdinalIgnoreCase)) return p;
            }
            return null;
        }

        public CustomXMLParts SelectByNamespace(string NamespaceURI)
        {
            List<CustomXMLPart> found = new List<CustomXMLPart>();
            foreach (CustomXMLPart p in items)
            {
                if (p.NamespaceURI == (NamespaceURI ?? "")) found.Add(p);
            }
            return new CustomXMLParts(Parent, found);
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

        /// <summary>Raised when a part is added, deleted or changed (the document becomes unsaved).</summary>
        public event EventHandler Changed;

        internal void Delete(CustomXMLPart part)
        {
            if (PartBeforeDelete != null) PartBeforeDelete(part);
            items.Remove(part);
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        internal void NodeChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }

        /// <summary>Host side: adds a part read from a saved file, with its id, raising no event.</summary>
        public CustomXMLPart Load(string id, bool builtIn, string xml)
        {
            CustomXMLPart part = new CustomXMLPart(this, id, builtIn);
            if (!string.IsNullOrEmpty(xml)) part.document.LoadXml(xml);
            items.Add(part);
            if (PartAfterLoad != null) PartAfterLoad(part);
            return part;
        }
    }

    public partial class CustomXMLPart
    {
        internal readonly XmlDocument document = new XmlDocument();
        private readonly CustomXMLParts owner;

        internal CustomXMLPart(CustomXMLParts owner, string id, bool builtIn)
        {
            this.owner = owner;
            Id = id;
            BuiltIn = builtIn;
        }

        public string Id { get; private set; }

        public bool BuiltIn { get; private set; }

        public object Parent { get { return owner; } }

        public string XML { get { return document.DocumentElement == null ? string.Empty : document.DocumentElement.OuterXml; } }

        public string NamespaceURI { get { return document.DocumentElement == null ? string.Empty : document.DocumentElement.NamespaceURI; } }

        public CustomXMLNode DocumentElement { get { return CustomXMLNode.Wrap(this, document.DocumentElement); } }

        public bool LoadXML(string XML)
        {
            if (document.DocumentElement != null) throw new InvalidOperationException("The part already holds XML");
            document.LoadXml(XML);
            return true;
        }

        public CustomXMLNode SelectSingleNode(string XPath)
        {
            return CustomXMLNode.Wrap(this, document.SelectSingleNode(XPath));
        }

        public CustomXMLNodes SelectNodes(string XPath)
        {
            return new CustomXMLNodes(this, document.SelectNodes(XPath));
        }

        public void Delete()
        {
            if (BuiltIn) throw new InvalidOperationException("Built-in parts cannot be deleted");
            owner.Delete(this);
        }

        internal void NodeChanged() { owner.NodeChanged(); }
    }

    public partial class CustomXMLNode
    {
        internal readonly XmlNode node;
        private readonly CustomXMLPart part;

        private CustomXMLNode(CustomXMLPart part, XmlNode node)
        {
            this.part = part;
            this.node = node;
        }

        internal static CustomXMLNode Wrap(CustomXMLPart part, XmlNode node)
        {
            return node == null ? null : new CustomXMLNode(part, node);
        }

        public string BaseName { get { return node.LocalName; } }

        public string NamespaceURI { get { return node.NamespaceURI; } }

        public string XML { get { return node.OuterXml; } }

        public object Parent { get { return part; } }

        public CustomXMLPart OwnerPart { get { return part; } }

        public string Text
        {
            get { return node.InnerText; }
            set { node.InnerText = value; part.NodeChanged(); }
        }

        public string NodeValue
        {
            get { return node.Value ?? node.InnerText; }
            set { if (node.NodeType == XmlNodeType.Element) node.InnerText = value; else node.Value = value; part.NodeChanged(); }
        }

        public CustomXMLNodes ChildNodes { get { return new CustomXMLNodes(part, node.ChildNodes); } }

        public CustomXMLNode ParentNode { get { return Wrap(part, node.ParentNode is XmlDocument ? null : node.ParentNode); } }

        public CustomXMLNode FirstChild { get { return Wrap(part, node.FirstChild); } }

        public bool HasChildNodes() { return node.HasChildNodes; }

        public CustomXMLNode SelectSingleNode(string XPath) { return Wrap(part, node.SelectSingleNode(XPath)); }

        public CustomXMLNodes SelectNodes(string XPath) { return new CustomXMLNodes(part, node.SelectNodes(XPath)); }

        public void Delete()
        {
            node.ParentNode.RemoveChild(node);
            part.NodeChanged();
        }
    }

    public partial class CustomXMLNodes : IEnumerable
    {
        private readonly List<CustomXMLNode> items = new List<CustomXMLNode>();

        internal CustomXMLNodes(CustomXMLPart part, XmlNodeList nodes)
        {
            foreach (XmlNode n in nodes) items.Add(CustomXMLNode.Wrap(part, n));
        }

        public int Count { get { return items.Count; } }

        /// <summary>1-based index, as in Office.</summary>
        public CustomXMLNode this[int Index] { get { return items[Index - 1]; } }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}

// Stand-in for Word's Document, Sections, Section, HeadersFooters, HeaderFooter and PageSetup
// (Microsoft.Office.Interop.Word): a document keeps its properties and custom XML parts
// (OfficeStandIn.DocumentStore), its body, and per section three headers and three footers with
// their shapes; it is saved to a file at its path and read back from it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Xml.Linq;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Word
{
    public partial class Document : DocumentStore, IPersistFile
    {
        private readonly List<Section> sections = new List<Section>();
        private bool loading;

        internal Document(Application application) : base("doc", "Microsoft Office Word")
        {
            Application = application;
            Body = new Story(this, false);
            sections.Add(new Section(this, 1));
            Name = "Document" + (++application.newCount);
            SaveFormat = (int)WdSaveFormat.wdFormatXMLDocument;
            ProtectionType = WdProtectionType.wdNoProtection;
            Signatures = new SignatureSet();
            Window = new Window(this);
            // Word gives a new document empty text properties and its template.
            foreach (string n in new[] { "Title", "Subject", "Keywords", "Comments", "Category", "Manager", "Company", "Last Author", "Content status" })
                BuiltInProperties.SetValue(n, string.Empty, MsoDocProperties.msoPropertyTypeString);
            BuiltInProperties.SetValue("Template", "Normal.dotm", MsoDocProperties.msoPropertyTypeString);
            Changed = false;
        }

        public Application Application { get; private set; }

        /// <summary>Host side: the main text.</summary>
        public Story Body { get; private set; }

        public string Name { get; private set; }

        public string FullName { get { return base.Path ?? Name; } }

        public new string Path { get { return base.Path == null ? string.Empty : System.IO.Path.GetDirectoryName(base.Path); } }

        /// <summary>Host side: the file the document was last saved to or opened from (null before).</summary>
        public string FilePath { get { return base.Path; } }

        public bool Saved { get { return !Changed; } set { Changed = !value; } }

        public int SaveFormat { get; private set; }

        public bool Final { get; set; }

        /// <summary>
        /// HasPassword, ProtectionType and ReadOnly have public setters here; in Word all three are
        /// read-only.
        /// </summary>
        public bool HasPassword { get; set; }

        public WdProtectionType ProtectionType { get; set; }

        public bool TrackRevisions { get; set; }

        public bool ReadOnly { get; set; }

        public object BuiltInDocumentProperties { get { return BuiltInProperties; } }

        public object CustomDocumentProperties { get { return CustomProperties; } }

        public CustomXMLParts CustomXMLParts { get { return XmlParts; } }

        public SignatureSet Signatures { get; private set; }

        public Sections Sections { get { return new Sections(sections); } }

        public Window ActiveWindow { get { return Window; } }

        internal Window Window { get; private set; }

        /// <summary>Host side: when the document was last printed, or null.</summary>
        public DateTime? LastPrinted { get; internal set; }

        public Range Content { get { return new Range(Body, 0, Body.Length); } }

        public Range Range(object Start = null, object End = null)
        {
            int s = Start == null || Start is System.Reflection.Missing ? 0 : Convert.ToInt32(Start);
            int e = End == null || End is System.Reflection.Missing ? Body.Length : Convert.ToInt32(End);
            return new Range(Body, s, e);
        }

        /// <summary>Saves to the document's file; Word raises DocumentBeforeSave first, and a cancelled save fails.</summary>
        public void Save()
        {
            if (base.Path == null)
            {
                string path = Application.AskSaveAsPath(this);
                if (path == null) throw new InvalidOperationException("Command failed: the document has no file name");
                if (!Application.SaveDocument(this, path, true)) throw new InvalidOperationException("Command failed: the save was cancelled");
                return;
            }
            if (!Application.SaveDocument(this, base.Path, false)) throw new InvalidOperationException("Command failed: the save was cancelled");
        }

        public void SaveAs2(object FileName = null, object FileFormat = null)
        {
            // FileFormat is ignored here; Word saves in the format it names.
            if (!Application.SaveDocument(this, Convert.ToString(FileName), true)) throw new InvalidOperationException("Command failed: the save was cancelled");
        }

        public void Close(object SaveChanges = null)
        {
            Application.CloseDocument(this, SaveChanges != null && Convert.ToInt32(SaveChanges) == -1);
        }

        public void Activate() { Application.ActivateDocument(this); }

        /// <summary>Writes a plain-text rendering (headers, body, footers, watermark) to OutputFileName.</summary>
        public void ExportAsFixedFormat(string OutputFileName, object ExportFormat = null)
        {
            // Writes plain text whatever ExportFormat says; Word writes a PDF or XPS file in the
            // format asked for.
            File.WriteAllText(OutputFileName, Render(), Encoding.UTF8);
        }

        /// <summary>Host side: the page as text, for printing and export.</summary>
        public string Render()
        {
            StringBuilder b = new StringBuilder();
            Section s = sections[0];
            HeaderFooter h = s.header[0], f = s.footer[0];
            foreach (Shape sh in h.shapes.items) b.AppendLine("[watermark " + (sh.Kind == "picture" ? sh.PictureFile : sh.TextEffect.Text) + "]");
            b.AppendLine("[header] " + Flat(h.story.Text));
            b.AppendLine(Flat(Body.Text));
            b.AppendLine("[footer] " + Flat(f.story.Text));
            return b.ToString();
        }

        private static string Flat(string s) { return s.TrimEnd('\r').Replace('\r', '\n').Replace('\v', '\n'); }

        internal void Touch()
        {
            if (!loading) MarkChanged();
        }

        internal void SetFile(string path)
        {
            base.Path = System.IO.Path.GetFullPath(path);
            Name = System.IO.Path.GetFileName(path);
            SaveFormat = FormatOf(path);
        }

        internal static int FormatOf(string path)
        {
            switch ((System.IO.Path.GetExtension(path) ?? string.Empty).ToLowerInvariant())
            {
                case ".doc": return (int)WdSaveFormat.wdFormatDocument;
                case ".dot": return (int)WdSaveFormat.wdFormatTemplate;
                case ".txt": return (int)WdSaveFormat.wdFormatText;
                case ".rtf": return (int)WdSaveFormat.wdFormatRTF;
                case ".htm": case ".html": return (int)WdSaveFormat.wdFormatHTML;
                case ".docm": return (int)WdSaveFormat.wdFormatXMLDocumentMacroEnabled;
                case ".dotx": return (int)WdSaveFormat.wdFormatXMLTemplate;
                case ".pdf": return (int)WdSaveFormat.wdFormatPDF;
                default: return (int)WdSaveFormat.wdFormatXMLDocument;
            }
        }

        internal void Load(string path)
        {
            loading = true;
            try { ReadFile(path); }
            finally { loading = false; }
            SetFile(path);
            Changed = false;
        }

        protected override void SaveContent(XElement content)
        {
            content.Add(new XAttribute("final", Final), new XAttribute("hasPassword", HasPassword), new XAttribute("protection", (int)ProtectionType),
                new XAttribute("trackRevisions", TrackRevisions));
            XElement body = new XElement("body");
            Body.Save(body);
            content.Add(body);
            foreach (Section s in sections) content.Add(s.Save());
        }

        protected override void LoadContent(XElement content)
        {
            Final = (bool?)content.Attribute("final") ?? false;
            HasPassword = (bool?)content.Attribute("hasPassword") ?? false;
            ProtectionType = (WdProtectionType)((int?)content.Attribute("protection") ?? (int)WdProtectionType.wdNoProtection);
            TrackRevisions = (bool?)content.Attribute("trackRevisions") ?? false;
            if (content.Element("body") != null) Body.Load(content.Element("body"));
            sections.Clear();
            foreach (XElement s in content.Elements("section")) sections.Add(Section.Load(this, sections.Count + 1, s));
            if (sections.Count == 0) sections.Add(new Section(this, 1));
        }

        /// <summary>Host side: adds a section whose headers and footers link to the previous ones.</summary>
        public Section AddSection()
        {
            Section s = new Section(this, sections.Count + 1);
            sections.Add(s);
            Touch();
            return s;
        }

        // IPersistFile: what casting the document to IPersistFile gives (a copy saved elsewhere).
        void IPersistFile.GetClassID(out Guid pClassID) { pClassID = new Guid("00020906-0000-0000-C000-000000000046"); }

        int IPersistFile.IsDirty() { return Changed ? 0 : 1; }

        void IPersistFile.Load(string pszFileName, int dwMode) { Load(pszFileName); }

        void IPersistFile.Save(string pszFileName, bool fRemember)
        {
            bool changed = Changed;
            string oldPath = base.Path;
            WriteFile(pszFileName);
            if (fRemember) { SetFile(pszFileName); Changed = false; }
            else { base.Path = oldPath; Changed = changed; }
        }

        void IPersistFile.SaveCompleted(string pszFileName) { }

        void IPersistFile.GetCurFile(out string ppszFileName) { ppszFileName = FullName; }
    }

    public partial class Sections : IEnumerable
    {
        private readonly List<Section> items;

        internal Sections(List<Section> items) { this.items = items; }

        public int Count { get { return items.Count; } }

        public Section this[int Index] { get { return items[Index - 1]; } }

        public Section First { get { return items[0]; } }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public partial class Section
    {
        internal readonly HeaderFooter[] header = new HeaderFooter[3];
        internal readonly HeaderFooter[] footer = new HeaderFooter[3];

        internal Section(Document document, int index)
        {
            Index = index;
            PageSetup = new PageSetup(document);
            for (int i = 0; i < 3; i++)
            {
                header[i] = new HeaderFooter(this, document, (WdHeaderFooterIndex)(i + 1), true, index > 1);
                footer[i] = new HeaderFooter(this, document, (WdHeaderFooterIndex)(i + 1), false, index > 1);
            }
        }

        public int Index { get; private set; }

        public PageSetup PageSetup { get; private set; }

        public HeadersFooters Headers { get { return new HeadersFooters(header); } }

        public HeadersFooters Footers { get { return new HeadersFooters(footer); } }

        internal XElement Save()
        {
            XElement e = new XElement("section", new XAttribute("differentFirstPage", PageSetup.DifferentFirstPageHeaderFooter),
                new XAttribute("oddAndEven", PageSetup.OddAndEvenPagesHeaderFooter));
            foreach (HeaderFooter h in header) e.Add(h.Save("header"));
            foreach (HeaderFooter f in footer) e.Add(f.Save("footer"));
            return e;
        }

        internal static Section Load(Document document, int index, XElement e)
        {
            Section s = new Section(document, index);
            s.PageSetup.DifferentFirstPageHeaderFooter = (int)e.Attribute("differentFirstPage");
            s.PageSetup.OddAndEvenPagesHeaderFooter = (int)e.Attribute("oddAndEven");
            int i = 0;
            foreach (XElement h in e.Elements("header")) s.header[i++].Load(h);
            i = 0;
            foreach (XElement f in e.Elements("footer")) s.footer[i++].Load(f);
            return s;
        }
    }

    public partial class PageSetup
    {
        private readonly Document document;
        private int firstPage, oddAndEven;

        internal PageSetup(Document document) { this.document = document; }

        public int DifferentFirstPageHeaderFooter { get { return firstPage; } set { firstPage = value; document.Touch(); } }

        public int OddAndEvenPagesHeaderFooter { get { return oddAndEven; } set { oddAndEven = value; document.Touch(); } }
    }

    public partial class HeadersFooters : IEnumerable
    {
        private readonly HeaderFooter[] items;

        internal HeadersFooters(HeaderFooter[] items) { this.items = items; }

        public int Count { get { return items.Length; } }

        public HeaderFooter this[WdHeaderFooterIndex Index] { get { return items[(int)Index - 1]; } }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public partial class HeaderFooter
    {
        private readonly Section section;
        private readonly Document document;
        internal readonly Story story;
        internal readonly Shapes shapes;
        private bool linkToPrevious;

        internal HeaderFooter(Section section, Document document, WdHeaderFooterIndex index, bool isHeader, bool linked)
        {
            this.section = section;
            this.document = document;
            Index = index;
            IsHeader = isHeader;
            linkToPrevious = linked;
            story = new Story(document, true);
            shapes = new Shapes(document);
        }

        public WdHeaderFooterIndex Index { get; private set; }

        public bool IsHeader { get; private set; }

        public bool LinkToPrevious { get { return linkToPrevious; } set { linkToPrevious = value; document.Touch(); } }

        /// <summary>The primary one always exists; first-page and even-page ones only when the section's page setup asks for them.</summary>
        public bool Exists
        {
            get
            {
                if (Index == WdHeaderFooterIndex.wdHeaderFooterFirstPage) return section.PageSetup.DifferentFirstPageHeaderFooter != 0;
                if (Index == WdHeaderFooterIndex.wdHeaderFooterEvenPages) return section.PageSetup.OddAndEvenPagesHeaderFooter != 0;
                return true;
            }
            set
            {
                if (Index == WdHeaderFooterIndex.wdHeaderFooterFirstPage) section.PageSetup.DifferentFirstPageHeaderFooter = value ? -1 : 0;
                if (Index == WdHeaderFooterIndex.wdHeaderFooterEvenPages) section.PageSetup.OddAndEvenPagesHeaderFooter = value ? -1 : 0;
            }
        }

        public Range Range { get { return new Range(story, 0, story.Length); } }

        public Shapes Shapes { get { return shapes; } }

        /// <summary>Host side: the story's text and the shapes' names, kinds and texts.</summary>
        public Story Story { get { return story; } }

        internal XElement Save(string name)
        {
            XElement e = new XElement(name, new XAttribute("index", (int)Index), new XAttribute("linked", linkToPrevious));
            XElement text = new XElement("text");
            story.Save(text);
            e.Add(text);
            XElement sh = new XElement("shapes");
            shapes.Save(sh);
            e.Add(sh);
            return e;
        }

        internal void Load(XElement e)
        {
            linkToPrevious = (bool)e.Attribute("linked");
            if (e.Element("text") != null) story.Load(e.Element("text"));
            if (e.Element("shapes") != null) shapes.Load(e.Element("shapes"));
        }
    }
}

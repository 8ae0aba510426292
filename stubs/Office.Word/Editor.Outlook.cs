// Outlook's additions to the Word stand-in (Microsoft.Office.Interop.Word), for the Word editor of
// Outlook's inspectors: the document's paragraphs and Word Open XML (one <w:p> per paragraph, runs
// with their text), InsertXML reading that form back, bookmarks (a name and a [start, end) span of
// the body), Unprotect, Select and the COM call forms 017 uses (Range(ref, ref), get_Information,
// SetRange, Paragraphs.Add, set_Style, paragraph indents and reading order, Selection.Collapse).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
    public partial class Document
    {
        private Bookmarks bookmarks;

        public Paragraphs Paragraphs { get { return Content.Paragraphs; } }

        public Bookmarks Bookmarks { get { return bookmarks ?? (bookmarks = new Bookmarks(this)); } }

        public Range Range(ref object Start, ref object End) { return Range(Start, End); }

        public void Unprotect(ref object Password) { ProtectionType = WdProtectionType.wdNoProtection; }

        public void Select() { Content.Select(); }

        /// <summary>The body as Word Open XML: one w:p per paragraph, its text in one w:r.</summary>
        public string WordOpenXML
        {
            get
            {
                XNamespace w = Microsoft.Office.Interop.Word.Range.WordML;
                var body = new XElement(w + "body");
                foreach (int[] p in Body.ParagraphSpans())
                {
                    string text = Body.Text.Substring(p[0], Math.Max(0, p[1] - p[0] - 1));
                    body.Add(text.Length == 0 ? new XElement(w + "p") : new XElement(w + "p", new XElement(w + "r", new XElement(w + "t", text))));
                }
                return new XElement(w + "document", new XAttribute(XNamespace.Xmlns + "w", w.NamespaceName), body).ToString(SaveOptions.DisableFormatting);
            }
        }
    }

    public partial class Range
    {
        internal static readonly XNamespace WordML = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        public object get_Information(WdInformation Type) { return Information[Type]; }

        public void SetRange(int Start, int End)
        {
            start = Math.Max(0, Math.Min(Start, story.Length));
            end = Math.Max(start, Math.Min(End, story.Length));
        }

        /// <summary>Replaces the range with the paragraphs of a Word Open XML document (their w:t text).</summary>
        public void InsertXML(string XML, object Transform = null)
        {
            XNamespace w = WordML;
            XElement root = XElement.Parse(XML);
            var sb = new StringBuilder();
            foreach (XElement p in root.Descendants(w + "p"))
                sb.Append(string.Concat(p.Descendants(w + "t").Select(t => t.Value))).Append('\r');
            string text = sb.ToString();
            if (end >= story.Length && text.EndsWith("\r"))
                text = text.Substring(0, text.Length - 1);
            Text = text;
        }
    }

    public partial class Paragraphs
    {
        /// <summary>Adds an empty paragraph before the given range (or at the end).</summary>
        public Paragraph Add(object Range = null)
        {
            Range at = Range as Range;
            Story story = at != null ? at.story : (items.Count > 0 ? items[0].Range.story : null);
            int pos = at != null ? at.start : story.Length - 1;
            story.Insert(pos, "\r");
            story.document.Touch();
            return new Paragraph(new Range(story, pos, pos + 1));
        }
    }

    public partial class Paragraph
    {
        /// <summary>Gives the paragraph Word's Normal style: default font, left aligned, single spacing.</summary>
        public void set_Style(object Style)
        {
            foreach (int i in Range.Chars())
            {
                CharFormat f = Range.story.fmt[i];
                var n = new CharFormat();
                f.Name = n.Name; f.Size = n.Size; f.Color = n.Color; f.Bold = n.Bold; f.Italic = n.Italic; f.Underline = n.Underline;
                f.Alignment = n.Alignment; f.LineSpacingRule = n.LineSpacingRule; f.SpaceAfter = n.SpaceAfter; f.SpaceBefore = n.SpaceBefore;
            }
            Range.story.document.Touch();
        }
    }

    public partial class ParagraphFormat
    {
        public WdReadingOrder ReadingOrder { get; set; }
        public float LeftIndent { get; set; }
        public float RightIndent { get; set; }
        public float FirstLineIndent { get; set; }
    }

    public partial class Selection
    {
        public void Collapse(object Direction = null) { if (Range != null) Range.Collapse(Direction); }
    }

    /// <summary>The document's bookmarks: each a name and a span of the body; text inserted before a bookmark moves it.</summary>
    public partial class Bookmarks : IEnumerable
    {
        private readonly Document document;
        internal readonly List<Bookmark> items = new List<Bookmark>();

        internal Bookmarks(Document document) { this.document = document; }

        public int Count { get { return items.Count; } }

        public bool Exists(string Name) { return items.Any(b => b.Name == Name); }

        public Bookmark this[object Index]
        {
            get { return Index is string s ? items.First(b => b.Name == s) : items[Convert.ToInt32(Index) - 1]; }
        }

        public Bookmark Add(string Name, object Range = null)
        {
            Range r = Range as Range ?? new Range(document.Body, document.Body.Length - 1, document.Body.Length - 1);
            items.RemoveAll(b => b.Name == Name);
            var bm = new Bookmark(this, Name, r);
            items.Add(bm);
            return bm;
        }

        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
    }

    public partial class Bookmark
    {
        private readonly Bookmarks owner;
        private readonly Story story;
        private readonly int fromEnd;
        private readonly int length;

        internal Bookmark(Bookmarks owner, string name, Range range)
        {
            this.owner = owner;
            story = range.story;
            Name = name;
            // Kept as the distance from the end of the body, so that text typed above it moves it.
            fromEnd = story.Length - range.start;
            length = range.end - range.start;
        }

        public string Name { get; private set; }

        public Range Range
        {
            get
            {
                int s = Math.Max(0, story.Length - fromEnd);
                return new Range(story, s, s + length);
            }
        }

        public void Delete() { owner.items.Remove(this); }
    }
}

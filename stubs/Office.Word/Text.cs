// Stand-in for Word's text objects (Microsoft.Office.Interop.Word: Range, Paragraphs, Paragraph,
// Font, ParagraphFormat, Shading, ContentControls, ContentControl, Tables, Table, Rows, Row,
// Selection). A story (the body, a header or a footer) is a string whose characters each carry
// their font, ending in a paragraph mark '\r'; ranges are [Start, End) offsets into it, content
// controls and tables are spans that move as text is inserted or deleted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>Host side: the formatting of one character (paragraph settings live on the '\r').</summary>
    public sealed class CharFormat
    {
        public string Name = "Calibri";
        public float Size = 11;
        public int Color = (int)WdColor.wdColorAutomatic;
        public int Bold, Italic;
        public WdUnderline Underline = WdUnderline.wdUnderlineNone;
        public int Shading = (int)WdColor.wdColorAutomatic;
        public WdParagraphAlignment Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
        public WdLineSpacing LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
        public float SpaceAfter, SpaceBefore;

        public CharFormat Clone() { return (CharFormat)MemberwiseClone(); }

        internal bool Same(CharFormat o)
        {
            return Name == o.Name && Size == o.Size && Color == o.Color && Bold == o.Bold && Italic == o.Italic && Underline == o.Underline
                && Shading == o.Shading && Alignment == o.Alignment && LineSpacingRule == o.LineSpacingRule && SpaceAfter == o.SpaceAfter && SpaceBefore == o.SpaceBefore;
        }

        internal XElement Save(string text)
        {
            return new XElement("r", new XAttribute("font", Name), new XAttribute("size", Size.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("color", Color), new XAttribute("b", Bold), new XAttribute("i", Italic), new XAttribute("u", (int)Underline),
                new XAttribute("shd", Shading), new XAttribute("align", (int)Alignment), new XAttribute("spacing", (int)LineSpacingRule),
                new XAttribute("after", SpaceAfter.ToString(CultureInfo.InvariantCulture)), new XAttribute("before", SpaceBefore.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("text", Story.Escape(text)));
        }

        internal static CharFormat Load(XElement r)
        {
            return new CharFormat
            {
                Name = (string)r.Attribute("font"), Size = float.Parse((string)r.Attribute("size"), CultureInfo.InvariantCulture),
                Color = (int)r.Attribute("color"), Bold = (int)r.Attribute("b"), Italic = (int)r.Attribute("i"), Underline = (WdUnderline)(int)r.Attribute("u"),
                Shading = (int)r.Attribute("shd"), Alignment = (WdParagraphAlignment)(int)r.Attribute("align"), LineSpacingRule = (WdLineSpacing)(int)r.Attribute("spacing"),
                SpaceAfter = float.Parse((string)r.Attribute("after"), CultureInfo.InvariantCulture), SpaceBefore = float.Parse((string)r.Attribute("before"), CultureInfo.InvariantCulture)
            };
        }
    }

    /// <summary>Host side: the text of the body, a header or a footer.</summary>
    public sealed class Story
    {
        internal readonly StringBuilder text = new StringBuilder("\r");
        internal readonly List<CharFormat> fmt = new List<CharFormat> { new CharFormat() };
        internal readonly List<ContentControl> controls = new List<ContentControl>();
        internal readonly List<Table> tables = new List<Table>();
        internal readonly Document document;

        public Story(Document document, bool isHeaderFooter)
        {
            this.document = document;
            IsHeaderFooter = isHeaderFooter;
        }

        public bool IsHeaderFooter { get; private set; }

        public string Text { get { return text.ToString(); } }

        public int Length { get { return text.Length; } }

        internal void Insert(int pos, string s)
        {
            if (string.IsNullOrEmpty(s)) return;
            pos = Math.Max(0, Math.Min(pos, text.Length - 1));
            CharFormat f = (pos > 0 ? fmt[pos - 1] : fmt[pos]).Clone();
            text.Insert(pos, s);
            for (int i = 0; i < s.Length; i++) fmt.Insert(pos, f.Clone());
            int n = s.Length;
            foreach (ContentControl cc in controls)
            {
                if (cc.start == cc.end && cc.start == pos) cc.end += n;
                else if (pos <= cc.start) { cc.start += n; cc.end += n; }
                else if (pos <= cc.end) cc.end += n;
            }
            foreach (Table t in tables)
            {
                if (pos < t.start) { t.start += n; t.end += n; }
                else if (pos < t.end) t.end += n;
            }
            document.Touch();
        }

        internal void Remove(int start, int end)
        {
            start = Math.Max(0, start);
            end = Math.Min(end, text.Length);
            if (end >= text.Length && start < text.Length) end = text.Length - 1;   // the last paragraph mark stays
            if (end <= start) return;
            int n = end - start;
            text.Remove(start, n);
            fmt.RemoveRange(start, n);
            controls.RemoveAll(cc => cc.start >= start && cc.end <= end && !(cc.start == cc.end && cc.start == end && n > 0 && cc.start > start));
            foreach (ContentControl cc in controls) { cc.start = Shift(cc.start, start, end); cc.end = Shift(cc.end, start, end); }
            tables.RemoveAll(t => t.start >= start && t.end <= end);
            foreach (Table t in tables) { t.start = Shift(t.start, start, end); t.end = Shift(t.end, start, end); }
            document.Touch();
        }

        private static int Shift(int p, int start, int end)
        {
            if (p <= start) return p;
            if (p >= end) return p - (end - start);
            return start;
        }

        /// <summary>Paragraph spans [start, end] with end at the paragraph mark, in order.</summary>
        internal List<int[]> ParagraphSpans()
        {
            List<int[]> spans = new List<int[]>();
            int s = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\r') { spans.Add(new[] { s, i + 1 }); s = i + 1; }
            }
            return spans;
        }

        internal static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\v", "\\v").Replace("\t", "\\t");
        }

        internal static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    b.Append(c == 'r' ? '\r' : c == 'n' ? '\n' : c == 'v' ? '\v' : c == 't' ? '\t' : c);
                }
                else b.Append(s[i]);
            }
            return b.ToString();
        }

        internal void Save(XElement e)
        {
            int i = 0;
            while (i < text.Length)
            {
                int j = i + 1;
                while (j < text.Length && fmt[j].Same(fmt[i])) j++;
                e.Add(fmt[i].Save(text.ToString(i, j - i)));
                i = j;
            }
            foreach (ContentControl cc in controls)
            {
                e.Add(new XElement("cc", new XAttribute("start", cc.start), new XAttribute("end", cc.end), new XAttribute("tag", cc.Tag ?? ""),
                    new XAttribute("title", cc.Title ?? ""), new XAttribute("type", (int)cc.Type), new XAttribute("lockContents", cc.LockContents),
                    new XAttribute("lockControl", cc.LockContentControl)));
            }
            foreach (Table t in tables)
            {
                e.Add(new XElement("table", new XAttribute("start", t.start), new XAttribute("end", t.end)));
            }
        }

        internal void Load(XElement e)
        {
            text.Clear();
            fmt.Clear();
            controls.Clear();
            tables.Clear();
            foreach (XElement r in e.Elements("r"))
            {
                string s = Unescape((string)r.Attribute("text"));
                CharFormat f = CharFormat.Load(r);
                text.Append(s);
                for (int i = 0; i < s.Length; i++) fmt.Add(f.Clone());
            }
            if (text.Length == 0 || text[text.Length - 1] != '\r') { text.Append('\r'); fmt.Add(new CharFormat()); }
            foreach (XElement c in e.Elements("cc"))
            {
                controls.Add(new ContentControl(this, (int)c.Attribute("start"), (int)c.Attribute("end"))
                {
                    Tag = (string)c.Attribute("tag"), Title = (string)c.Attribute("title"), Type = (WdContentControlType)(int)c.Attribute("type"),
                    LockContents = (bool)c.Attribute("lockContents"), LockContentControl = (bool)c.Attribute("lockControl")
                });
            }
            foreach (XElement t in e.Elements("table")) tables.Add(new Table(this, (int)t.Attribute("start"), (int)t.Attribute("end")));
        }
    }

    /// <summary>Word's indexed property Information[...] on a range or the selection.</summary>
    public sealed class RangeInformation
    {
        private readonly Range range;

        internal RangeInformation(Range range) { this.range = range; }

        public object this[WdInformation Type]
        {
            get
            {
                switch (Type)
                {
                    case WdInformation.wdInHeaderFooter: return range != null && range.story.IsHeaderFooter;
                    case WdInformation.wdWithInTable: return range != null && range.story.tables.Exists(t => range.start >= t.start && range.start < t.end);
                    // The page number is always 1 in this stub, whereas Word returns the adjusted
                    // page number of the page that holds the range's active end.
                    case WdInformation.wdActiveEndAdjustedPageNumber: return 1;
                }
                // Every other information type throws in this stub, whereas Word answers the
                // remaining WdInformation values.
                throw new ArgumentException("Information " + Type + " is not available");
            }
        }
    }

    public partial class Range
    {
        internal readonly Story story;
        internal int start, end;

        internal Range(Story story, int start, int end)
        {
            this.story = story;
            this.start = Math.Max(0, Math.Min(start, story.Length));
            this.end = Math.Max(this.start, Math.Min(end, story.Length));
        }

        public Document Document { get { return story.document; } }

        public int Start { get { return start; } set { start = value; } }

        public int End { get { return end; } set { end = value; } }

        public string Text
        {
            get { return story.text.ToString(start, end - start); }
            set
            {
                int s = start;
                story.Remove(start, end);
                story.Insert(s, value ?? string.Empty);
                start = s;
                end = s + (value ?? string.Empty).Length;
            }
        }

        public RangeInformation Information { get { return new RangeInformation(this); } }

        public void InsertBefore(string Text)
        {
            story.Insert(start, Text);
            end += Text.Length;
        }

        public void InsertAfter(string Text)
        {
            int e = end;
            bool lastMark = e >= story.Length;
            story.Insert(e, Text);
            end = (lastMark ? story.Length - 1 : e + Text.Length);
        }

        public void InsertParagraphBefore() { InsertBefore("\r"); }

        public void InsertParagraphAfter() { InsertAfter("\r"); }

        public void Collapse(object Direction = null)
        {
            if (Direction != null && Convert.ToInt32(Direction) == (int)WdCollapseDirection.wdCollapseEnd) start = end;
            else end = start;
        }

        /// <summary>
        /// Unit and Count are ignored and 1 is always returned in this stub, whereas Word deletes
        /// the given number of units and returns how many it deleted.
        /// </summary>
        public object Delete(object Unit = null, object Count = null)
        {
            story.Remove(start, end);
            end = start;
            return 1;
        }

        public void Select() { story.document.Application.selection = new Selection(new Range(story, start, end)); }

        public Font Font { get { return new Font(this); } }

        public ParagraphFormat ParagraphFormat { get { return new ParagraphFormat(this); } }

        public Shading Shading { get { return new Shading(this); } }

        public Paragraphs Paragraphs { get { return new Paragraphs(this); } }

        public ContentControls ContentControls { get { return new ContentControls(this); } }

        public Tables Tables { get { return new Tables(this); } }

        internal IEnumerable<int> Chars()
        {
            int e = end == start ? Math.Min(start + 1, story.Length) : end;
            for (int i = start; i < e; i++) yield return i;
        }

        internal IEnumerable<int> ParagraphMarks()
        {
            foreach (int[] p in story.ParagraphSpans())
            {
                if (p[1] > start && p[0] <= Math.Max(start, end - 1)) yield return p[1] - 1;
            }
        }
    }

    public partial class Font
    {
        private readonly Range range;

        internal Font(Range range) { this.range = range; }

        /// <summary>
        /// When the range mixes formatting, this stub reports the first character's value, whereas
        /// Word returns wdUndefined, or an empty name.
        /// </summary>
        private CharFormat First { get { return range.story.fmt[Math.Min(range.start, range.story.Length - 1)]; } }

        private void Set(Action<CharFormat> a)
        {
            foreach (int i in range.Chars()) a(range.story.fmt[i]);
            range.story.document.Touch();
        }

        public string Name { get { return First.Name; } set { Set(f => f.Name = value); } }

        public float Size { get { return First.Size; } set { Set(f => f.Size = value); } }

        public WdColor Color { get { return (WdColor)First.Color; } set { Set(f => f.Color = (int)value); } }

        public int Bold { get { return First.Bold; } set { Set(f => f.Bold = value); } }

        public int Italic { get { return First.Italic; } set { Set(f => f.Italic = value); } }

        public WdUnderline Underline { get { return First.Underline; } set { Set(f => f.Underline = value); } }
    }

    public partial class ParagraphFormat
    {
        private readonly Range range;

        internal ParagraphFormat(Range range) { this.range = range; }

        /// <summary>
        /// When the range spans paragraphs with different settings, this stub reports the first
        /// paragraph's values, whereas Word returns wdUndefined.
        /// </summary>
        private CharFormat First
        {
            get { foreach (int m in range.ParagraphMarks()) return range.story.fmt[m]; return range.story.fmt[range.story.Length - 1]; }
        }

        private void Set(Action<CharFormat> a)
        {
            foreach (int m in range.ParagraphMarks()) a(range.story.fmt[m]);
            range.story.document.Touch();
        }

        public WdParagraphAlignment Alignment { get { return First.Alignment; } set { Set(f => f.Alignment = value); } }

        public WdLineSpacing LineSpacingRule { get { return First.LineSpacingRule; } set { Set(f => f.LineSpacingRule = value); } }

        public float SpaceAfter { get { return First.SpaceAfter; } set { Set(f => f.SpaceAfter = value); } }

        public float SpaceBefore { get { return First.SpaceBefore; } set { Set(f => f.SpaceBefore = value); } }
    }

    public partial class Shading
    {
        private readonly Range range;

        internal Shading(Range range) { this.range = range; }

        public WdColor BackgroundPatternColor
        {
            get { return (WdColor)range.story.fmt[Math.Min(range.start, range.story.Length - 1)].Shading; }
            set { foreach (int i in range.Chars()) range.story.fmt[i].Shading = (int)value; range.story.document.Touch(); }
        }
    }

    public partial class Paragraphs : IEnumerable
    {
        private readonly List<Paragraph> items = new List<Paragraph>();

        internal Paragraphs(Range range)
        {
            foreach (int[] p in range.story.ParagraphSpans())
            {
                if (p[1] > range.start && p[0] <= Math.Max(range.start, range.end - 1)) items.Add(new Paragraph(new Range(range.story, p[0], p[1])));
            }
        }

        public int Count { get { return items.Count; } }

        public Paragraph First { get { return items[0]; } }

        public Paragraph Last { get { return items[items.Count - 1]; } }

        public Paragraph this[int Index] { get { return items[Index - 1]; } }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public partial class Paragraph
    {
        internal Paragraph(Range range) { Range = range; }

        public Range Range { get; private set; }

        public ParagraphFormat Format { get { return Range.ParagraphFormat; } }

        public WdParagraphAlignment Alignment { get { return Range.ParagraphFormat.Alignment; } set { Range.ParagraphFormat.Alignment = value; } }

        public WdLineSpacing LineSpacingRule { get { return Range.ParagraphFormat.LineSpacingRule; } set { Range.ParagraphFormat.LineSpacingRule = value; } }

        public float SpaceAfter { get { return Range.ParagraphFormat.SpaceAfter; } set { Range.ParagraphFormat.SpaceAfter = value; } }

        public float SpaceBefore { get { return Range.ParagraphFormat.SpaceBefore; } set { Range.ParagraphFormat.SpaceBefore = value; } }
    }

    public partial class ContentControls : IEnumerable
    {
        private readonly Range range;
        private readonly List<ContentControl> items = new List<ContentControl>();

        internal ContentControls(Range range)
        {
            this.range = range;
            foreach (ContentControl cc in range.story.controls)
            {
                if (cc.start >= range.start && cc.end <= Math.Max(range.end, range.start)) items.Add(cc);
            }
        }

        public int Count { get { return items.Count; } }

        public ContentControl this[object Index] { get { return items[Convert.ToInt32(Index) - 1]; } }

        /// <summary>Wraps Range (or, without one, the collection's range) in a new content control; a paragraph mark at its end stays outside.</summary>
        public ContentControl Add(WdContentControlType Type = WdContentControlType.wdContentControlRichText, object Range = null)
        {
            Range r = Range as Range ?? range;
            int e = r.end;
            if (e > r.start && r.story.text[e - 1] == '\r') e--;
            ContentControl cc = new ContentControl(r.story, r.start, e) { Type = Type };
            r.story.controls.Add(cc);
            r.story.document.Touch();
            return cc;
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public partial class ContentControl
    {
        internal readonly Story story;
        internal int start, end;

        internal ContentControl(Story story, int start, int end)
        {
            this.story = story;
            this.start = start;
            this.end = end;
            ID = Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public string ID { get; private set; }

        public WdContentControlType Type { get; set; }

        public string Tag { get; set; }

        public string Title { get; set; }

        public bool LockContents { get; set; }

        public bool LockContentControl { get; set; }

        public Range Range { get { return new Range(story, start, end); } }

        /// <summary>Removes the control; with DeleteContents its text goes too. A locked control refuses, as Word does.</summary>
        public void Delete(bool DeleteContents = false)
        {
            if (LockContentControl) throw new InvalidOperationException("The content control is locked and cannot be deleted");
            story.controls.Remove(this);
            if (DeleteContents) story.Remove(start, end);
            story.document.Touch();
        }
    }

    public partial class Tables : IEnumerable
    {
        private readonly List<Table> items = new List<Table>();

        internal Tables(Range range)
        {
            foreach (Table t in range.story.tables)
            {
                if (t.end > range.start && t.start <= Math.Max(range.start, range.end - 1)) items.Add(t);
            }
        }

        public int Count { get { return items.Count; } }

        public Table this[int Index] { get { return items[Index - 1]; } }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>A table is a run of paragraphs, one per row.</summary>
    public partial class Table
    {
        internal readonly Story story;
        internal int start, end;

        internal Table(Story story, int start, int end)
        {
            this.story = story;
            this.start = start;
            this.end = end;
        }

        public Range Range { get { return new Range(story, start, end); } }

        public Rows Rows { get { return new Rows(this); } }

        /// <summary>Rows from BeforeRow on become a new table, which is returned.</summary>
        public Table Split(object BeforeRow)
        {
            Rows rows = Rows;
            Row row = BeforeRow as Row ?? rows[Convert.ToInt32(BeforeRow)];
            Table t = new Table(story, row.Range.start, end);
            end = row.Range.start;
            story.tables.Add(t);
            return t;
        }

        public void Delete()
        {
            story.tables.Remove(this);
            story.Remove(start, end);
        }

        internal List<int[]> RowSpans()
        {
            List<int[]> rows = new List<int[]>();
            foreach (int[] p in story.ParagraphSpans()) if (p[0] >= start && p[1] <= end) rows.Add(p);
            return rows;
        }
    }

    public partial class Rows : IEnumerable
    {
        private readonly Table table;

        internal Rows(Table table) { this.table = table; }

        public int Count { get { return table.RowSpans().Count; } }

        public Row this[int Index] { get { int[] p = table.RowSpans()[Index - 1]; return new Row(new Range(table.story, p[0], p[1])); } }

        /// <summary>Adds an empty row before BeforeRow (or at the end).</summary>
        public Row Add(object BeforeRow = null)
        {
            Row before = BeforeRow as Row;
            int pos = before != null ? before.Range.start : table.end;
            if (before == null) table.story.Insert(pos, "\r");
            else
            {
                table.story.Insert(pos, "\r");
                if (pos == table.start) table.start = pos;
            }
            return new Row(new Range(table.story, pos, pos + 1));
        }

        public IEnumerator GetEnumerator()
        {
            foreach (int[] p in table.RowSpans()) yield return new Row(new Range(table.story, p[0], p[1]));
        }
    }

    public partial class Row
    {
        internal Row(Range range) { Range = range; }

        public Range Range { get; private set; }
    }

    public partial class Selection
    {
        internal Selection(Range range) { Range = range; }

        public Range Range { get; private set; }

        public RangeInformation Information { get { return new RangeInformation(Range); } }

        public string Text { get { return Range == null ? string.Empty : Range.Text; } }
    }
}

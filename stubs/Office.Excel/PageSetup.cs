// Stand-in for Excel's page setup objects (Microsoft.Office.Interop.Excel: PageSetup, Page,
// HeaderFooter, Graphic): a sheet's headers and footers, as Excel's "&"-coded strings, for the
// standard, even and first pages, each with an optional picture (shown where the text holds "&G").
// As in Excel, one header or footer (left, center and right together) holds at most 255 characters,
// and a picture must be loaded from an existing file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public partial class PageSetup
    {
        internal const int MaxHeaderFooterLength = 255;
        internal static readonly string[] Positions = { "LeftHeader", "CenterHeader", "RightHeader", "LeftFooter", "CenterFooter", "RightFooter" };

        private readonly Worksheet sheet;
        private readonly Page standard;
        private XlPaperSize paperSize = XlPaperSize.xlPaperA4;
        private XlPageOrientation orientation = XlPageOrientation.xlPortrait;

        internal PageSetup(Worksheet sheet)
        {
            this.sheet = sheet;
            standard = new Page(sheet);
            EvenPage = new Page(sheet);
            FirstPage = new Page(sheet);
        }

        public object Parent { get { return sheet; } }

        public string LeftHeader { get { return standard.LeftHeader.Text; } set { standard.LeftHeader.Text = value; } }
        public string CenterHeader { get { return standard.CenterHeader.Text; } set { standard.CenterHeader.Text = value; } }
        public string RightHeader { get { return standard.RightHeader.Text; } set { standard.RightHeader.Text = value; } }
        public string LeftFooter { get { return standard.LeftFooter.Text; } set { standard.LeftFooter.Text = value; } }
        public string CenterFooter { get { return standard.CenterFooter.Text; } set { standard.CenterFooter.Text = value; } }
        public string RightFooter { get { return standard.RightFooter.Text; } set { standard.RightFooter.Text = value; } }

        public Graphic CenterHeaderPicture { get { return standard.CenterHeader.Picture; } }

        /// <summary>Headers and footers of even pages (used when odd and even pages differ).</summary>
        public Page EvenPage { get; private set; }

        /// <summary>Headers and footers of the first page (used when the first page differs).</summary>
        public Page FirstPage { get; private set; }

        public XlPaperSize PaperSize { get { return paperSize; } set { paperSize = value; sheet.Workbook.MarkChanged(); } }

        public XlPageOrientation Orientation { get { return orientation; } set { orientation = value; sheet.Workbook.MarkChanged(); } }

        /// <summary>Host side: the standard page's headers and footers.</summary>
        public Page StandardPage { get { return standard; } }

        internal XElement Save()
        {
            return new XElement("pageSetup", new XAttribute("paperSize", (int)paperSize), new XAttribute("orientation", (int)orientation),
                standard.Save("standardPage"), EvenPage.Save("evenPage"), FirstPage.Save("firstPage"));
        }

        internal void Load(XElement e)
        {
            if (e == null) return;
            paperSize = (XlPaperSize)(int)e.Attribute("paperSize");
            orientation = (XlPageOrientation)(int)e.Attribute("orientation");
            standard.Load(e.Element("standardPage"));
            EvenPage.Load(e.Element("evenPage"));
            FirstPage.Load(e.Element("firstPage"));
        }
    }

    /// <summary>The six header and footer sections of one kind of page.</summary>
    public partial class Page
    {
        private readonly Dictionary<string, HeaderFooter> sections = new Dictionary<string, HeaderFooter>();

        internal Page(Worksheet sheet)
        {
            foreach (string p in PageSetup.Positions) sections[p] = new HeaderFooter(sheet, this, p.EndsWith("Header"));
        }

        public HeaderFooter LeftHeader { get { return sections["LeftHeader"]; } }
        public HeaderFooter CenterHeader { get { return sections["CenterHeader"]; } }
        public HeaderFooter RightHeader { get { return sections["RightHeader"]; } }
        public HeaderFooter LeftFooter { get { return sections["LeftFooter"]; } }
        public HeaderFooter CenterFooter { get { return sections["CenterFooter"]; } }
        public HeaderFooter RightFooter { get { return sections["RightFooter"]; } }

        /// <summary>Host side: the section at "LeftHeader" ... "RightFooter".</summary>
        public HeaderFooter Section(string position) { return sections[position]; }

        internal int Length(bool header)
        {
            int n = 0;
            foreach (HeaderFooter hf in sections.Values)
            {
                if (hf.IsHeader == header) n += hf.Text.Length;
            }
            return n;
        }

        internal XElement Save(string name)
        {
            XElement e = new XElement(name);
            foreach (string p in PageSetup.Positions)
            {
                HeaderFooter hf = sections[p];
                XElement s = new XElement("section", new XAttribute("position", p), new XElement("text", new XAttribute(XNamespace.Xml + "space", "preserve"), hf.Text));
                if (hf.Picture.HasPicture) s.Add(hf.Picture.Save());
                e.Add(s);
            }
            return e;
        }

        internal void Load(XElement e)
        {
            if (e == null) return;
            foreach (XElement s in e.Elements("section"))
            {
                HeaderFooter hf = sections[(string)s.Attribute("position")];
                hf.text = (string)s.Element("text") ?? string.Empty;
                hf.Picture.Load(s.Element("picture"));
            }
        }
    }

    public partial class HeaderFooter
    {
        private readonly Worksheet sheet;
        private readonly Page page;
        internal string text = string.Empty;

        internal HeaderFooter(Worksheet sheet, Page page, bool header)
        {
            this.sheet = sheet;
            this.page = page;
            IsHeader = header;
            Picture = new Graphic(sheet);
        }

        internal bool IsHeader { get; private set; }

        /// <summary>The section's "&"-coded text; Excel refuses a header or footer longer than 255 characters in all.</summary>
        public string Text
        {
            get { return text; }
            set
            {
                string v = value ?? string.Empty;
                if (page.Length(IsHeader) - text.Length + v.Length > PageSetup.MaxHeaderFooterLength)
                    throw new COMException("Unable to set the " + (IsHeader ? "header" : "footer") + ": it is longer than 255 characters", unchecked((int)0x800A03EC));
                text = v;
                sheet.Workbook.MarkChanged();
            }
        }

        public Graphic Picture { get; private set; }
    }

    /// <summary>A header or footer picture: the file it was loaded from and its size in points.</summary>
    public partial class Graphic
    {
        private readonly Worksheet sheet;
        private string filename;
        private float width, height;

        internal Graphic(Worksheet sheet) { this.sheet = sheet; }

        internal bool HasPicture { get { return filename != null; } }

        /// <summary>As in Excel, reading it without a picture fails; setting it loads the file (which must exist), null removes the picture.</summary>
        public string Filename
        {
            get
            {
                if (filename == null) throw new COMException("The section has no picture", unchecked((int)0x800A03EC));
                return filename;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    filename = null;
                    width = height = 0;
                }
                else
                {
                    string full = Path.GetFullPath(value);
                    if (!File.Exists(full)) throw new COMException("Unable to load the picture " + value, unchecked((int)0x800A03EC));
                    filename = full;
                    width = height = 0;
                    try
                    {
                        using (Image img = Image.FromFile(full))
                        {
                            width = img.Width * 72f / (img.HorizontalResolution > 0 ? img.HorizontalResolution : 96f);
                            height = img.Height * 72f / (img.VerticalResolution > 0 ? img.VerticalResolution : 96f);
                        }
                    }
                    catch (Exception)
                    {
                        // Not a picture System.Drawing can read: it keeps a size of 0 until one is set.
                    }
                }
                sheet.Workbook.MarkChanged();
            }
        }

        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoTrue;

        /// <summary>With the aspect ratio locked, changing one side scales the other.</summary>
        public float Width
        {
            get { return width; }
            set
            {
                if (LockAspectRatio == MsoTriState.msoTrue && width > 0) height = height * value / width;
                width = value;
                sheet.Workbook.MarkChanged();
            }
        }

        public float Height
        {
            get { return height; }
            set
            {
                if (LockAspectRatio == MsoTriState.msoTrue && height > 0) width = width * value / height;
                height = value;
                sheet.Workbook.MarkChanged();
            }
        }

        internal XElement Save()
        {
            return new XElement("picture", new XAttribute("file", filename), new XAttribute("width", width.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("height", height.ToString(CultureInfo.InvariantCulture)), new XAttribute("lockAspectRatio", (int)LockAspectRatio));
        }

        internal void Load(XElement e)
        {
            if (e == null) return;
            filename = (string)e.Attribute("file");
            width = float.Parse((string)e.Attribute("width"), CultureInfo.InvariantCulture);
            height = float.Parse((string)e.Attribute("height"), CultureInfo.InvariantCulture);
            LockAspectRatio = (MsoTriState)(int)e.Attribute("lockAspectRatio");
        }
    }
}

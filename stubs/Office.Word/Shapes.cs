// Stand-in for Word's floating shapes (Microsoft.Office.Interop.Word: Shapes, Shape, ShapeRange,
// FillFormat, LineFormat, ColorFormat, WrapFormat, TextEffectFormat): the pictures and WordArt a
// header holds, kept in memory and saved with the document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public partial class Shapes : IEnumerable
    {
        internal readonly List<Shape> items = new List<Shape>();
        private readonly Document document;

        internal Shapes(Document document) { this.document = document; }

        public int Count { get { return items.Count; } }

        /// <summary>1-based index or shape name.</summary>
        public Shape this[object Index]
        {
            get
            {
                if (Index is string)
                {
                    Shape s = items.Find(x => x.Name == (string)Index);
                    if (s == null) throw new ArgumentException("The item with the specified name wasn't found");
                    return s;
                }
                return items[Convert.ToInt32(Index) - 1];
            }
        }

        /// <summary>Adds a picture read from FileName (it must exist, as in Word).</summary>
        public Shape AddPicture(string FileName, object LinkToFile = null, object SaveWithDocument = null, object Left = null, object Top = null,
            object Width = null, object Height = null, object Anchor = null)
        {
            if (!File.Exists(FileName)) throw new FileNotFoundException("The picture file was not found", FileName);
            // Left, Top, Width, Height and the link arguments are ignored, so the picture sits at
            // 0,0 with zero size; Word places it as asked and sizes it to the picture.
            Shape s = new Shape(this) { Kind = "picture", PictureFile = Path.GetFullPath(FileName), PictureBytes = new FileInfo(FileName).Length };
            Add(s);
            return s;
        }

        public Shape AddTextEffect(MsoPresetTextEffect PresetTextEffect, string Text, string FontName, float FontSize, MsoTriState FontBold,
            MsoTriState FontItalic, float Left, float Top, object Anchor = null)
        {
            // Width and Height stay 0 and PresetTextEffect is ignored; Word sizes WordArt to its
            // text and uses the preset.
            Shape s = new Shape(this) { Kind = "wordart", Left = Left, Top = Top };
            s.TextEffect.Text = Text;
            s.TextEffect.FontName = FontName;
            s.TextEffect.FontSize = FontSize;
            s.TextEffect.FontBold = FontBold;
            s.TextEffect.FontItalic = FontItalic;
            Add(s);
            return s;
        }

        private void Add(Shape s)
        {
            s.Name = (s.Kind == "picture" ? "Picture " : "WordArt ") + (items.Count + 1);
            items.Add(s);
            document.Touch();
        }

        internal void Touch() { document.Touch(); }

        public IEnumerator GetEnumerator() { return new List<Shape>(items).GetEnumerator(); }

        internal void Save(XElement e)
        {
            foreach (Shape s in items) e.Add(s.Save());
        }

        internal void Load(XElement e)
        {
            items.Clear();
            foreach (XElement x in e.Elements("shape")) items.Add(Shape.Load(this, x));
        }
    }

    public partial class Shape
    {
        private readonly Shapes owner;

        internal Shape(Shapes owner)
        {
            this.owner = owner;
            Fill = new FillFormat(owner);
            Line = new LineFormat(owner);
            WrapFormat = new WrapFormat(owner);
            TextEffect = new TextEffectFormat(owner);
        }

        /// <summary>Host side: "picture" or "wordart".</summary>
        public string Kind { get; set; }

        /// <summary>Host side: the picture's file and size for a picture shape.</summary>
        public string PictureFile { get; set; }

        public long PictureBytes { get; set; }

        public string Name { get; set; }

        public WdRelativeHorizontalPosition RelativeHorizontalPosition { get; set; }

        public WdRelativeVerticalPosition RelativeVerticalPosition { get; set; }

        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public float Rotation { get; set; }

        public MsoTriState LockAspectRatio { get; set; }

        public FillFormat Fill { get; private set; }

        public LineFormat Line { get; private set; }

        public WrapFormat WrapFormat { get; private set; }

        public TextEffectFormat TextEffect { get; private set; }

        public void Delete()
        {
            owner.items.Remove(this);
            owner.Touch();
        }

        internal XElement Save()
        {
            return new XElement("shape", new XAttribute("kind", Kind), new XAttribute("name", Name ?? ""), new XAttribute("picture", PictureFile ?? ""),
                new XAttribute("bytes", PictureBytes), new XAttribute("left", F(Left)), new XAttribute("top", F(Top)), new XAttribute("width", F(Width)),
                new XAttribute("height", F(Height)), new XAttribute("rotation", F(Rotation)), new XAttribute("hpos", (int)RelativeHorizontalPosition),
                new XAttribute("vpos", (int)RelativeVerticalPosition), new XAttribute("lockAspect", (int)LockAspectRatio), new XAttribute("wrap", (int)WrapFormat.Type),
                new XAttribute("fillVisible", (int)Fill.Visible), new XAttribute("fillSolid", Fill.solid), new XAttribute("fillRgb", Fill.ForeColor.RGB),
                new XAttribute("transparency", F(Fill.Transparency)), new XAttribute("lineVisible", (int)Line.Visible), new XAttribute("dash", (int)Line.DashStyle),
                new XAttribute("font", TextEffect.FontName ?? ""), new XAttribute("fontSize", F(TextEffect.FontSize)), new XAttribute("bold", (int)TextEffect.FontBold),
                new XAttribute("italic", (int)TextEffect.FontItalic), new XAttribute("text", Story.Escape(TextEffect.Text ?? "")));
        }

        internal static Shape Load(Shapes owner, XElement x)
        {
            Shape s = new Shape(owner)
            {
                Kind = (string)x.Attribute("kind"), Name = (string)x.Attribute("name"), PictureFile = (string)x.Attribute("picture"), PictureBytes = (long)x.Attribute("bytes"),
                Left = P(x, "left"), Top = P(x, "top"), Width = P(x, "width"), Height = P(x, "height"), Rotation = P(x, "rotation"),
                RelativeHorizontalPosition = (WdRelativeHorizontalPosition)(int)x.Attribute("hpos"), RelativeVerticalPosition = (WdRelativeVerticalPosition)(int)x.Attribute("vpos"),
                LockAspectRatio = (MsoTriState)(int)x.Attribute("lockAspect")
            };
            s.WrapFormat.Type = (WdWrapType)(int)x.Attribute("wrap");
            s.Fill.Visible = (MsoTriState)(int)x.Attribute("fillVisible");
            s.Fill.solid = (bool)x.Attribute("fillSolid");
            s.Fill.ForeColor.RGB = (int)x.Attribute("fillRgb");
            s.Fill.Transparency = P(x, "transparency");
            s.Line.Visible = (MsoTriState)(int)x.Attribute("lineVisible");
            s.Line.DashStyle = (MsoLineDashStyle)(int)x.Attribute("dash");
            s.TextEffect.FontName = (string)x.Attribute("font");
            s.TextEffect.FontSize = P(x, "fontSize");
            s.TextEffect.FontBold = (MsoTriState)(int)x.Attribute("bold");
            s.TextEffect.FontItalic = (MsoTriState)(int)x.Attribute("italic");
            s.TextEffect.Text = Story.Unescape((string)x.Attribute("text"));
            return s;
        }

        private static string F(float f) { return f.ToString(CultureInfo.InvariantCulture); }

        private static float P(XElement x, string n) { return float.Parse((string)x.Attribute(n), CultureInfo.InvariantCulture); }
    }

    /// <summary>Declared by the add-in, never filled by it.</summary>
    public partial class ShapeRange : IEnumerable
    {
        private readonly List<Shape> items = new List<Shape>();

        public int Count { get { return items.Count; } }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public partial class FillFormat
    {
        private readonly Shapes owner;
        internal bool solid;

        internal FillFormat(Shapes owner)
        {
            this.owner = owner;
            ForeColor = new ColorFormat(owner);
            Visible = MsoTriState.msoTrue;
        }

        public MsoTriState Visible { get; set; }

        public float Transparency { get; set; }

        public ColorFormat ForeColor { get; private set; }

        public void Solid() { solid = true; owner.Touch(); }
    }

    public partial class ColorFormat
    {
        private readonly Shapes owner;
        private int rgb;

        internal ColorFormat(Shapes owner) { this.owner = owner; }

        public int RGB { get { return rgb; } set { rgb = value; owner.Touch(); } }
    }

    public partial class LineFormat
    {
        internal LineFormat(Shapes owner) { Visible = MsoTriState.msoTrue; DashStyle = MsoLineDashStyle.msoLineSolid; }

        public MsoTriState Visible { get; set; }

        public MsoLineDashStyle DashStyle { get; set; }
    }

    public partial class WrapFormat
    {
        internal WrapFormat(Shapes owner) { Type = WdWrapType.wdWrapInline; }

        public WdWrapType Type { get; set; }
    }

    public partial class TextEffectFormat
    {
        internal TextEffectFormat(Shapes owner) { }

        public string Text { get; set; }

        public string FontName { get; set; }

        public float FontSize { get; set; }

        public MsoTriState FontBold { get; set; }

        public MsoTriState FontItalic { get; set; }
    }
}

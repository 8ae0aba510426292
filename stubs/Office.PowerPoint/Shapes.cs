// Stand-in for PowerPoint's Shapes, Shape, TextFrame, TextFrame2, TextRange, Font, ColorFormat and
// FillFormat (Microsoft.Office.Interop.PowerPoint): text boxes and pictures on a slide or master,
// with their text runs, fonts, fill, rotation and order, saved with the presentation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class Shapes : IEnumerable
    {
        internal readonly List<Shape> items = new List<Shape>();
        private readonly Presentation pres;

        internal Shapes(Presentation pres) { this.pres = pres; }

        public int Count { get { return items.Count; } }

        /// <summary>1-based index or the shape's name.</summary>
        public Shape this[object Index]
        {
            get
            {
                if (Index is string)
                {
                    foreach (Shape s in items) if (s.name == (string)Index) return s;
                    throw new ArgumentException("No shape named " + Index);
                }
                return items[Convert.ToInt32(Index) - 1];
            }
        }

        /// <summary>
        /// Orientation is ignored in this stub; PowerPoint uses it for the direction of the text.
        /// </summary>
        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height)
        {
            Shape s = new Shape(this, "TextBox", Left, Top, Width, Height);
            items.Add(s);
            Touch();
            return s;
        }

        /// <summary>A picture from a file; -1 for Width/Height keeps the image's own size.</summary>
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1)
        {
            // LinkToFile and SaveWithDocument are ignored in this stub; PowerPoint can link the
            // picture instead of embedding it.
            if (!System.IO.File.Exists(FileName)) throw new System.IO.FileNotFoundException("Picture not found", FileName);
            if (Width < 0 || Height < 0)
            {
                using (System.Drawing.Image img = System.Drawing.Image.FromFile(FileName))
                {
                    // Pixels are taken as points in this stub; PowerPoint sizes a picture in
                    // points from the image's resolution.
                    if (Width < 0) Width = img.Width;
                    if (Height < 0) Height = img.Height;
                }
            }
            Shape s = new Shape(this, "Picture", Left, Top, Width, Height);
            s.PictureFile = FileName;
            items.Add(s);
            Touch();
            return s;
        }

        public IEnumerator GetEnumerator() { return new List<Shape>(items).GetEnumerator(); }

        internal void Touch() { pres.MarkChanged(); }

        internal void Remove(Shape s) { items.Remove(s); Touch(); }

        internal XElement Save(string name)
        {
            XElement e = new XElement(name);
            foreach (Shape s in items) e.Add(s.Save());
            return e;
        }

        internal void Load(XElement e)
        {
            items.Clear();
            if (e == null) return;
            foreach (XElement s in e.Elements("shape")) items.Add(Shape.Load(this, s));
        }
    }

    public partial class Shape
    {
        private static int nextId = 2;
        private readonly Shapes owner;
        internal string name;
        private float left, top, width, height, rotation;
        internal readonly TextBody text;
        internal readonly FillData fill;

        internal Shape(Shapes owner, string kind, float left, float top, float width, float height)
        {
            this.owner = owner;
            Id = nextId++;
            Kind = kind;
            name = kind + " " + Id;
            this.left = left; this.top = top; this.width = width; this.height = height;
            text = new TextBody(owner.Touch);
            fill = new FillData(owner.Touch) { Visible = false };
            TextFrameState = new TextFrameData();
        }

        internal string Kind { get; private set; }
        internal string PictureFile { get; set; }
        internal TextFrameData TextFrameState { get; private set; }

        public int Id { get; private set; }
        public string Name { get { return name; } set { name = value; owner.Touch(); } }
        public float Left { get { return left; } set { left = value; owner.Touch(); } }
        public float Top { get { return top; } set { top = value; owner.Touch(); } }
        public float Width { get { return width; } set { width = value; owner.Touch(); } }
        public float Height { get { return height; } set { height = value; owner.Touch(); } }
        public float Rotation { get { return rotation; } set { rotation = value; owner.Touch(); } }
        public MsoTriState HasTextFrame { get { return Kind == "TextBox" ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }
        public MsoTriState LockAspectRatio { get; set; }
        public object Parent { get { return owner; } }

        /// <summary>Position in the z-order, 1 is at the back.</summary>
        public int ZOrderPosition { get { return owner.items.IndexOf(this) + 1; } }

        public TextFrame TextFrame { get { return new TextFrame(this); } }
        public TextFrame2 TextFrame2 { get { return new TextFrame2(this); } }
        public FillFormat Fill { get { return new FillFormat(fill); } }

        public void Delete() { owner.Remove(this); }

        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            List<Shape> list = owner.items;
            int i = list.IndexOf(this);
            list.RemoveAt(i);
            switch (ZOrderCmd)
            {
                case MsoZOrderCmd.msoBringToFront: case MsoZOrderCmd.msoBringInFrontOfText: list.Add(this); break;
                case MsoZOrderCmd.msoSendToBack: case MsoZOrderCmd.msoSendBehindText: list.Insert(0, this); break;
                case MsoZOrderCmd.msoBringForward: list.Insert(Math.Min(i + 1, list.Count), this); break;
                case MsoZOrderCmd.msoSendBackward: list.Insert(Math.Max(i - 1, 0), this); break;
            }
            owner.Touch();
        }

        /// <summary>Host side: "name: text" (or the picture file) for printing.</summary>
        public override string ToString()
        {
            return name + (PictureFile != null ? " [picture " + System.IO.Path.GetFileName(PictureFile) + "]" : ": \"" + text.GetText(0, -1).Replace("\r", "\\r").Replace("\n", "\\n") + "\"")
                + (rotation != 0 ? " rotated " + rotation.ToString(CultureInfo.InvariantCulture) : "");
        }

        internal XElement Save()
        {
            XElement e = new XElement("shape", new XAttribute("kind", Kind), new XAttribute("name", name),
                new XAttribute("left", F(left)), new XAttribute("top", F(top)), new XAttribute("width", F(width)), new XAttribute("height", F(height)),
                new XAttribute("rotation", F(rotation)), new XAttribute("autoSize", (int)TextFrameState.AutoSize), new XAttribute("wordWrap", (int)TextFrameState.WordWrap),
                new XAttribute("anchor", (int)TextFrameState.VerticalAnchor));
            if (PictureFile != null) e.Add(new XAttribute("picture", PictureFile));
            e.Add(text.Save("text"), fill.Save("fill"));
            return e;
        }

        internal static Shape Load(Shapes owner, XElement e)
        {
            Shape s = new Shape(owner, (string)e.Attribute("kind"), P(e, "left"), P(e, "top"), P(e, "width"), P(e, "height"));
            s.name = (string)e.Attribute("name");
            s.rotation = P(e, "rotation");
            s.PictureFile = (string)e.Attribute("picture");
            s.TextFrameState.AutoSize = (PpAutoSize)(int)e.Attribute("autoSize");
            s.TextFrameState.WordWrap = (MsoTriState)(int)e.Attribute("wordWrap");
            s.TextFrameState.VerticalAnchor = (MsoVerticalAnchor)(int)e.Attribute("anchor");
            s.text.Load(e.Element("text"));
            s.fill.Load(e.Element("fill"));
            return s;
        }

        private static string F(float f) { return f.ToString(CultureInfo.InvariantCulture); }
        private static float P(XElement e, string n) { return float.Parse((string)e.Attribute(n), CultureInfo.InvariantCulture); }
    }

    internal class TextFrameData
    {
        public PpAutoSize AutoSize = PpAutoSize.ppAutoSizeShapeToFitText;
        public MsoTriState WordWrap = MsoTriState.msoTrue;
        public MsoVerticalAnchor VerticalAnchor = MsoVerticalAnchor.msoAnchorTop;
        public MsoHorizontalAnchor HorizontalAnchor = MsoHorizontalAnchor.msoAnchorNone;
    }

    public partial class TextFrame
    {
        private readonly Shape shape;

        internal TextFrame(Shape shape)
        {
            if (shape.HasTextFrame == MsoTriState.msoFalse) throw new InvalidOperationException("This shape has no text frame");
            this.shape = shape;
        }

        public PpAutoSize AutoSize { get { return shape.TextFrameState.AutoSize; } set { shape.TextFrameState.AutoSize = value; shape.text.Touch(); } }
        public MsoTriState WordWrap { get { return shape.TextFrameState.WordWrap; } set { shape.TextFrameState.WordWrap = value; shape.text.Touch(); } }
        public MsoVerticalAnchor VerticalAnchor { get { return shape.TextFrameState.VerticalAnchor; } set { shape.TextFrameState.VerticalAnchor = value; shape.text.Touch(); } }
        public MsoHorizontalAnchor HorizontalAnchor { get { return shape.TextFrameState.HorizontalAnchor; } set { shape.TextFrameState.HorizontalAnchor = value; shape.text.Touch(); } }
        public MsoTriState HasText { get { return shape.text.GetText(0, -1).Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }
        public TextRange TextRange { get { return new TextRange(shape.text, 0, -1); } }
        public object Parent { get { return shape; } }
    }

    public partial class TextFrame2
    {
        private readonly Shape shape;

        internal TextFrame2(Shape shape)
        {
            if (shape.HasTextFrame == MsoTriState.msoFalse) throw new InvalidOperationException("This shape has no text frame");
            this.shape = shape;
        }

        public MsoAutoSize AutoSize
        {
            get { return shape.TextFrameState.AutoSize == PpAutoSize.ppAutoSizeNone ? MsoAutoSize.msoAutoSizeNone : MsoAutoSize.msoAutoSizeShapeToFitText; }
            // msoAutoSizeTextToFitShape is stored as shape-to-fit-text in this stub; PowerPoint
            // shrinks the text to the shape instead.
            set { shape.TextFrameState.AutoSize = value == MsoAutoSize.msoAutoSizeNone ? PpAutoSize.ppAutoSizeNone : PpAutoSize.ppAutoSizeShapeToFitText; shape.text.Touch(); }
        }
        public MsoTriState WordWrap { get { return shape.TextFrameState.WordWrap; } set { shape.TextFrameState.WordWrap = value; shape.text.Touch(); } }
        public MsoVerticalAnchor VerticalAnchor { get { return shape.TextFrameState.VerticalAnchor; } set { shape.TextFrameState.VerticalAnchor = value; shape.text.Touch(); } }
        public MsoHorizontalAnchor HorizontalAnchor { get { return shape.TextFrameState.HorizontalAnchor; } set { shape.TextFrameState.HorizontalAnchor = value; shape.text.Touch(); } }
        public MsoTriState HasText { get { return shape.text.GetText(0, -1).Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }
        public TextRange2 TextRange { get { return new TextRange2(shape.text); } }
    }

    public partial class TextRange
    {
        private readonly TextBody body;
        private readonly int first, count;

        internal TextRange(TextBody body, int first, int count)
        {
            this.body = body;
            this.first = first;
            this.count = count;
        }

        public string Text { get { return body.GetText(first, count); } set { body.SetText(first, count, value); } }
        public int Length { get { return Text.Length; } }
        public Font Font { get { return new Font(body, first, count); } }
        public ParagraphFormat ParagraphFormat { get { return new ParagraphFormat(body); } }

        public TextRange InsertAfter(string NewText = "")
        {
            return new TextRange(body, body.AddRun(NewText), 1);
        }
    }

    public partial class ParagraphFormat
    {
        private readonly TextBody body;

        internal ParagraphFormat(TextBody body) { this.body = body; }

        public PpParagraphAlignment Alignment { get { return (PpParagraphAlignment)body.Alignment; } set { body.Alignment = (int)value; body.Touch(); } }
    }

    public partial class Font
    {
        private readonly TextBody body;
        private readonly int first, count;

        internal Font(TextBody body, int first, int count)
        {
            this.body = body;
            this.first = first;
            this.count = count;
        }

        private List<TextRun> Runs { get { return body.Runs(first, count); } }

        public ColorFormat Color { get { return new ColorFormat(body.RunFill(first, count)); } }
        public string Name { get { return Runs.Count > 0 ? Runs[0].FontName : ""; } set { foreach (TextRun r in Runs) r.FontName = value; body.Touch(); } }
        public float Size { get { return Runs.Count > 0 ? Runs[0].Size : 0; } set { foreach (TextRun r in Runs) r.Size = value; body.Touch(); } }
        /// <summary>
        /// Runs that differ read as msoTrue in this stub, as for Italic and Underline; PowerPoint
        /// reports msoTriStateMixed.
        /// </summary>
        public MsoTriState Bold { get { return Tri(Runs.Exists(r => r.Bold)); } set { foreach (TextRun r in Runs) r.Bold = value != MsoTriState.msoFalse; body.Touch(); } }
        public MsoTriState Italic { get { return Tri(Runs.Exists(r => r.Italic)); } set { foreach (TextRun r in Runs) r.Italic = value != MsoTriState.msoFalse; body.Touch(); } }
        public MsoTriState Underline { get { return Tri(Runs.Exists(r => r.Underline)); } set { foreach (TextRun r in Runs) r.Underline = value != MsoTriState.msoFalse; body.Touch(); } }

        private static MsoTriState Tri(bool b) { return b ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
    }

    public partial class ColorFormat
    {
        private readonly FillData data;

        internal ColorFormat(FillData data) { this.data = data; }

        public int RGB { get { return data.Rgb; } set { data.Rgb = value; data.Touch(); } }
    }

    public partial class FillFormat
    {
        private readonly FillData data;

        internal FillFormat(FillData data) { this.data = data; }

        public float Transparency { get { return data.Transparency; } set { data.Transparency = value; data.Touch(); } }
        public MsoTriState Visible { get { return data.Visible ? MsoTriState.msoTrue : MsoTriState.msoFalse; } set { data.Visible = value != MsoTriState.msoFalse; data.Touch(); } }
        public ColorFormat ForeColor { get { return new ColorFormat(data); } }

        public void Solid() { data.Solid = true; data.Visible = true; data.Touch(); }
    }
}

// Stand-in for Office's shared text and fill formatting (office.dll: TextRange2, Font2,
// ParagraphFormat2, FillFormat, ColorFormat, LineFormat). They are views onto an
// OfficeStandIn.TextBody (the text of a shape) or an OfficeStandIn.FillData (a shape's fill).
using System;
using OfficeStandIn;

namespace Microsoft.Office.Core
{
    public partial class TextRange2
    {
        internal readonly TextBody body;
        internal readonly int first, count;

        /// <summary>A view on runs [first, first+count) of body; count -1 means to the end.</summary>
        public TextRange2(TextBody body, int first = 0, int count = -1)
        {
            this.body = body;
            this.first = first;
            this.count = count;
        }

        public string Text
        {
            get { return body.GetText(first, count); }
            set { body.SetText(first, count, value); }
        }

        public Font2 Font { get { return new Font2(body, first, count); } }

        /// <summary>
        /// Covers the whole text whatever the range; in Office it covers only the range's
        /// paragraphs.
        /// </summary>
        public ParagraphFormat2 ParagraphFormat { get { return new ParagraphFormat2(body); } }

        public TextRange2 InsertAfter(string NewText = "")
        {
            // Appends at the end of the whole text, not after this range as Office does.
            int index = body.AddRun(NewText);
            return new TextRange2(body, index, 1);
        }
    }

    public partial class Font2
    {
        private readonly TextBody body;
        private readonly int first, count;

        internal Font2(TextBody body, int first, int count)
        {
            this.body = body;
            this.first = first;
            this.count = count;
        }

        public FillFormat Fill { get { return new FillFormat(body.RunFill(first, count)); } }

        public string Name
        {
            get { return body.Runs(first, count).Count > 0 ? body.Runs(first, count)[0].FontName : string.Empty; }
            set { foreach (TextRun r in body.Runs(first, count)) r.FontName = value; body.Touch(); }
        }

        public float Size
        {
            get { return body.Runs(first, count).Count > 0 ? body.Runs(first, count)[0].Size : 0; }
            set { foreach (TextRun r in body.Runs(first, count)) r.Size = value; body.Touch(); }
        }

        public MsoTriState Bold
        {
            // Any bold run gives msoTrue; Office returns msoTriStateMixed when the runs differ.
            get { return body.Runs(first, count).Exists(r => r.Bold) ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
            set { foreach (TextRun r in body.Runs(first, count)) r.Bold = value != MsoTriState.msoFalse; body.Touch(); }
        }

        public MsoTriState Italic
        {
            // As Bold: never msoTriStateMixed, unlike Office.
            get { return body.Runs(first, count).Exists(r => r.Italic) ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
            set { foreach (TextRun r in body.Runs(first, count)) r.Italic = value != MsoTriState.msoFalse; body.Touch(); }
        }
    }

    public partial class ParagraphFormat2
    {
        private readonly TextBody body;

        internal ParagraphFormat2(TextBody body) { this.body = body; }

        public MsoParagraphAlignment Alignment
        {
            get { return (MsoParagraphAlignment)body.Alignment; }
            set { body.Alignment = (int)value; body.Touch(); }
        }
    }

    public partial class FillFormat
    {
        internal readonly FillData data;

        public FillFormat(FillData data) { this.data = data; }

        public float Transparency
        {
            get { return data.Transparency; }
            set { data.Transparency = value; data.Touch(); }
        }

        public MsoTriState Visible
        {
            get { return data.Visible ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
            set { data.Visible = value != MsoTriState.msoFalse; data.Touch(); }
        }

        public ColorFormat ForeColor { get { return new ColorFormat(data); } }

        public void Solid() { data.Solid = true; data.Visible = true; data.Touch(); }
    }

    public partial class ColorFormat
    {
        internal readonly FillData data;

        public ColorFormat(FillData data) { this.data = data; }

        public int RGB
        {
            get { return data.Rgb; }
            set { data.Rgb = value; data.Touch(); }
        }
    }

    public partial class LineFormat
    {
        internal readonly FillData data;

        public LineFormat(FillData data) { this.data = data; }

        public MsoTriState Visible
        {
            get { return data.Visible ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
            set { data.Visible = value != MsoTriState.msoFalse; data.Touch(); }
        }

        public MsoLineDashStyle DashStyle { get; set; }
    }
}

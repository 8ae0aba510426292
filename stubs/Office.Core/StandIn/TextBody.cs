// Part of the Office host stand-in (no Office counterpart): the text of a shape, text box or
// header as runs with their fonts, and a fill (background, font or line colour and transparency).
// The Office text and fill classes of every host are views onto these.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Linq;

namespace OfficeStandIn
{
    public partial class TextRun
    {
        public string Text = string.Empty;
        public string FontName = "Calibri";
        public float Size = 18;
        public bool Bold, Italic, Underline;
        public FillData Fill = new FillData(null);
    }

    public partial class FillData
    {
        private readonly Action changed;

        public FillData(Action changed) { this.changed = changed; }

        public bool Visible = true;
        public bool Solid;
        public int Rgb;
        public float Transparency;

        public void Touch() { if (changed != null) changed(); }

        public XElement Save(string name)
        {
            return new XElement(name, new XAttribute("visible", Visible), new XAttribute("solid", Solid),
                new XAttribute("rgb", Rgb), new XAttribute("transparency", Transparency.ToString(CultureInfo.InvariantCulture)));
        }

        public void Load(XElement e)
        {
            if (e == null) return;
            Visible = (bool)e.Attribute("visible");
            Solid = (bool)e.Attribute("solid");
            Rgb = (int)e.Attribute("rgb");
            Transparency = float.Parse((string)e.Attribute("transparency"), CultureInfo.InvariantCulture);
        }
    }

    public partial class TextBody
    {
        private readonly Action changed;
        public readonly List<TextRun> AllRuns = new List<TextRun>();
        public int Alignment = 1;

        public TextBody(Action changed) { this.changed = changed; }

        public void Touch() { if (changed != null) changed(); }

        public List<TextRun> Runs(int first, int count)
        {
            if (first >= AllRuns.Count) return new List<TextRun>();
            int n = count < 0 ? AllRuns.Count - first : Math.Min(count, AllRuns.Count - first);
            return AllRuns.GetRange(first, n);
        }

        public string GetText(int first, int count)
        {
            StringBuilder sb = new StringBuilder();
            foreach (TextRun r in Runs(first, count)) sb.Append(r.Text);
            return sb.ToString();
        }

        /// <summary>Replaces runs [first, first+count) by one run holding text, keeping the first run's font.</summary>
        public void SetText(int first, int count, string text)
        {
            List<TextRun> old = Runs(first, count);
            TextRun r = old.Count > 0 ? old[0] : new TextRun();
            r.Text = text ?? string.Empty;
            AllRuns.RemoveRange(Math.Min(first, AllRuns.Count), old.Count);
            AllRuns.Insert(Math.Min(first, AllRuns.Count), r);
            Touch();
        }

        /// <summary>Appends a run in the font of the last run; returns its index.</summary>
        public int AddRun(string text)
        {
            TextRun r = new TextRun { Text = text ?? string.Empty };
            if (AllRuns.Count > 0)
            {
                TextRun last = AllRuns[AllRuns.Count - 1];
                r.FontName = last.FontName; r.Size = last.Size; r.Bold = last.Bold; r.Italic = last.Italic; r.Underline = last.Underline;
                r.Fill.Rgb = last.Fill.Rgb; r.Fill.Transparency = last.Fill.Transparency;
            }
            AllRuns.Add(r);
            Touch();
            return AllRuns.Count - 1;
        }

        /// <summary>A fill that sets every run of the range at once (what Font2.Fill does).</summary>
        public FillData RunFill(int first, int count)
        {
            List<TextRun> runs = Runs(first, count);
            FillData shared = null;
            shared = new FillData(() =>
            {
                foreach (TextRun r in runs) { r.Fill.Rgb = shared.Rgb; r.Fill.Transparency = shared.Transparency; r.Fill.Visible = shared.Visible; }
                Touch();
            });
            if (runs.Count > 0) { shared.Rgb = runs[0].Fill.Rgb; shared.Transparency = runs[0].Fill.Transparency; }
            return shared;
        }

        public XElement Save(string name)
        {
            XElement e = new XElement(name, new XAttribute("alignment", Alignment));
            foreach (TextRun r in AllRuns)
            {
                e.Add(new XElement("run", new XAttribute("font", r.FontName), new XAttribute("size", r.Size.ToString(CultureInfo.InvariantCulture)),
                    new XAttribute("bold", r.Bold), new XAttribute("italic", r.Italic), new XAttribute("underline", r.Underline),
                    new XAttribute("rgb", r.Fill.Rgb), new XAttribute("transparency", r.Fill.Transparency.ToString(CultureInfo.InvariantCulture)), r.Text));
            }
            return e;
        }

        public void Load(XElement e)
        {
            AllRuns.Clear();
            if (e == null) return;
            Alignment = (int)e.Attribute("alignment");
            foreach (XElement r in e.Elements("run"))
            {
                TextRun run = new TextRun
                {
                    Text = r.Value, FontName = (string)r.Attribute("font"), Size = float.Parse((string)r.Attribute("size"), CultureInfo.InvariantCulture),
                    Bold = (bool)r.Attribute("bold"), Italic = (bool)r.Attribute("italic"), Underline = (bool)r.Attribute("underline")
                };
                run.Fill.Rgb = (int)r.Attribute("rgb");
                run.Fill.Transparency = float.Parse((string)r.Attribute("transparency"), CultureInfo.InvariantCulture);
                AllRuns.Add(run);
            }
        }
    }
}

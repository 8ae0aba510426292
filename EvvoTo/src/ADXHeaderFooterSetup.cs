/*
 * Holds header and footer formatting as a list of styled text runs, with alignment, background
 * color and an enabled flag. HeaderFooterSettings.Clone copies each run through Run.Clone, so the
 * copy shares no Run objects with the source.
 */
using System.Collections.Generic;

namespace EvvoTo
{
    class Run
    {
        public Run()
        {
            text = string.Empty;
            text_raw = string.Empty;

            fontName = "Arial";
            // Font size is kept as a string, "14" by default, not as a number.
            fontSize = "14";
            fontColor = string.Empty;

            bold = false;
            italic = false;
            underline = false;
        }

        public string text;
        public string text_raw;
        public string fontName;
        public string fontSize;
        public string fontColor;
        public bool bold;
        public bool italic;
        public bool underline;

        /// <summary>
        /// Copies text_raw and the formatting only, so the clone's text is the empty string set by
        /// the constructor.
        /// </summary>
        public Run Clone()
        {
            return new Run()
            {
                text_raw = this.text_raw,
                fontName = this.fontName,
                fontSize = this.fontSize,
                fontColor = this.fontColor,
                bold = this.bold,
                italic = this.italic,
                underline = this.underline,
            };
        }
        /// <summary>
        /// Compares formatting only and ignores text and text_raw, so two runs with different words
        /// but the same font, size, color and styles return true. The fields of other are read
        /// directly, so it must not be null.
        /// </summary>
        public bool PropsEqual(Run other)
        {
            if (
                this.fontName == other.fontName &&
                this.fontSize == other.fontSize &&
                this.fontColor == other.fontColor &&
                this.bold == other.bold &&
                this.italic == other.italic &&
                this.underline == other.underline
            )
            {
                return true;
            }
            return false;
        }
    }

    class HeaderFooterSettings
    {
        public HeaderFooterSettings()
        {
            enabled = false;
            alignment = ALIGNMENT.Left;
            bkColor = string.Empty;
            runs = new List<Run>();
        }
        public bool enabled;
        public ALIGNMENT alignment;
        public string bkColor;
        public List<Run> runs;

        public HeaderFooterSettings Clone()
        {
            HeaderFooterSettings s = new HeaderFooterSettings();
            s.enabled = this.enabled;
            s.alignment = this.alignment;
            s.bkColor = this.bkColor;
            foreach(Run r in this.runs)
            {
                s.runs.Add(r.Clone());
            }
            return s;
        }
    }
}

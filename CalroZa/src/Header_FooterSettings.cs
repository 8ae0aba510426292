/*
 * Describes header or footer content as an alignment, a background color string and a list of text
 * runs. Each run holds text plus font name, size, color and tri-state bold, italic and underline.
 * Both types copy themselves, and the settings copy clones its runs one by one.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace CalroZa
{
    class Run
    {
        public string     text;
        public string     text_raw;
        public string     fontName;
        public int        fontSize;
        public int        fontColor;
        public MsoTriState bold;
        public MsoTriState italic;
        public MsoTriState underline;

        public Run()
        {
            text       = String.Empty;
            text_raw   = String.Empty;
            fontName   = "Arial";
            fontSize   = 12;
            fontColor  = 13421773;  // RGB(205, 204, 204)
            bold       = MsoTriState.msoFalse;
            italic     = MsoTriState.msoFalse;
            underline  = MsoTriState.msoFalse;
        }

        /// <summary>
        /// The copy takes text_raw and every format field but leaves text at its empty default.
        /// </summary>
        public Run Clone()
        {
            return new Run() { text_raw = text_raw, fontName = fontName, fontSize = fontSize, fontColor = fontColor, bold = bold, italic = italic, underline = underline };
        }

        /// <summary>
        /// Compares formatting only, ignoring text and text_raw; other must not be null.
        /// </summary>
        public bool PropsEqual(Run other)
        {
            if (fontName == other.fontName && fontSize == other.fontSize && fontColor == other.fontColor && bold == other.bold && italic == other.italic && underline == other.underline)
                return true;

            return false;
        }
    }    
     
    class HeaderFooterSettings
    {
        public bool         enabled;
        public ALIGNMENT    alignment;
        public string       bkColor;
        public List<Run>    runs;

        public HeaderFooterSettings()
        {
            enabled     = false;
            alignment   = ALIGNMENT.Left;
            bkColor     = String.Empty;
            runs        = new List<Run>();
        }

        /// <summary>
        /// Each run is cloned, so the result's list and runs are independent of this instance,
        /// though each copied run's text is empty.
        /// </summary>
        public HeaderFooterSettings Clone()
        {
            var result = new HeaderFooterSettings();
            result.enabled   = enabled;
            result.alignment = alignment;
            result.bkColor   = bkColor;
            
            foreach (var run in runs)
                result.runs.Add(run.Clone());
            
            return result;
        }
    }
}

/*
 * Describes task pane appearance: styled text runs, alignment and background color, kept
 * separately for classified and unclassified workbooks, plus the pane's position and an enabled
 * flag. PaneSettings.Clone clones both customizations, which copy the run list but share the
 * RunPane objects.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EvvoTo
{
    class RunPane
    {
        public RunPane()
        {
            text = string.Empty;
            text_raw = string.Empty;

            fontName = "Arial";
            // Run stores size and color as strings, but here they are ints, with 14 and 0 as
            // defaults.
            fontSize = 14;
            fontColor = 0;

            bold = false;
            italic = false;
            underline = false;
        }

        public string text;
        public string text_raw;
        public string fontName;
        public int fontSize;
        public int fontColor;
        public bool bold;
        public bool italic;
        public bool underline;

        /// <summary>
        /// Copies text_raw and the formatting, so the clone's text is the empty string from the
        /// constructor.
        /// </summary>
        public RunPane Clone()
        {
            return new RunPane()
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
    }

    class PaneCustomization
    {
        public PaneCustomization()
        {
            enabled = false;
            alignment =  HorizontalAlignment.Left;
            bkColor = Color.White;
            // runs starts empty, so a new customization has no text until runs are added.
            runs = new List<RunPane>();
        }
        public bool enabled;
        public HorizontalAlignment alignment;
        public Color bkColor;
        public List<RunPane> runs;

        /// <summary>
        /// The runs list is duplicated for the copy, so adding or removing runs on a clone does
        /// not change the source.
        /// </summary>
        public PaneCustomization Clone()
        {
            return new PaneCustomization()
            {
                enabled = this.enabled,
                alignment = this.alignment,
                bkColor = this.bkColor,
                runs = new List<RunPane>(this.runs)
            };
        }
    }


    class PaneSettings
    {
        public PaneSettings()
        {
            enabled = false;
            position = AddinExpress.XL.ADXExcelTaskPanePosition.Right;
            // Two separate PaneCustomization objects, so editing the look for one state leaves the
            // other unchanged.
            ifClassified = new PaneCustomization();
            ifUnclassified = new PaneCustomization();
        }

        public bool enabled;

        /// <summary>
        /// Internal and typed by the Add-in Express Excel task pane position enum; the constructor
        /// defaults it to the right side.
        /// </summary>
        internal AddinExpress.XL.ADXExcelTaskPanePosition position; 

        public PaneCustomization ifClassified;
        public PaneCustomization ifUnclassified;

        /// <summary>
        /// enabled is copied, so a clone keeps the source's enabled state.
        /// </summary>
        public PaneSettings Clone()
        {
            return new PaneSettings()
            {
                enabled = this.enabled,
                position = this.position,
                ifClassified = this.ifClassified.Clone(),
                ifUnclassified = this.ifUnclassified.Clone()
            };
        }
    }
}

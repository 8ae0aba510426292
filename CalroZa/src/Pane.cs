using System;
using System.Drawing;
using System.Windows.Forms;
using AddinExpress.PP;

namespace CalroZa
{
    /// <summary>
    /// The label strip the task pane shows beside the slides, written after the Excel add-in's
    /// pane (008, Pane.cs) in PowerPoint form: Update draws the pane settings' runs with the label
    /// (in the label's colour) in place of the label placeholder, or hides the pane when the
    /// settings switch it off.
    /// </summary>
    internal class Pane : ADXPowerPointTaskPane
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RichTextBox richTextBox;

        public Pane()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox.DetectUrls = false;
            this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.ReadOnly = true;
            this.richTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.richTextBox.TabStop = false;
            this.richTextBox.Text = "";
            this.ClientSize = new System.Drawing.Size(250, 60);
            this.Controls.Add(this.richTextBox);
            this.Name = "Pane";
            this.Text = "ELVEDOR Pane";
            this.ResumeLayout(false);
        }

        /// <summary>The text the pane shows now.</summary>
        internal string DisplayedText
        {
            get { return richTextBox.Text; }
        }

        /// <summary>
        /// labelValue must not be null. A non-empty value uses ifClassified and that value's own
        /// colour, an empty one ifUnclassified and the default caption. A disabled customization
        /// hides the pane.
        /// </summary>
        internal void Update(string labelName, string labelValue)
        {
            AddinModule m = (AddinModule)AddinModule;
            PaneSettings pcst = m.GetPaneSettings();
            string displStr;
            Color custc = Color.Empty;
            PaneCustomization pc;

            if (labelValue.Length > 0)
            {
                pc = pcst.ifClassified;
                displStr = labelValue;
                custc = m.GetClassificationValueData(labelValue).colors.ARGB;
            }
            else
            {
                pc = pcst.ifUnclassified;
                displStr = m.mDefaultMenuCaption;
            }
            if (!pc.enabled)
            {
                this.Visible = false;
                return;
            }
            m.WriteLog(LogLevel.DEBUG, "Pane Update: " + labelName + " " + displStr);

            this.SuspendLayout();
            this.richTextBox.BackColor = this.BackColor = Color.FromArgb(255, pc.bkColor);
            this.richTextBox.Clear();
            this.richTextBox.SelectionAlignment = pc.alignment;
            foreach (Run r in pc.runs)
            {
                FontStyle fsty = FontStyle.Regular;
                if (r.bold == Microsoft.Office.Core.MsoTriState.msoTrue)
                    fsty |= FontStyle.Bold;
                if (r.italic == Microsoft.Office.Core.MsoTriState.msoTrue)
                    fsty |= FontStyle.Italic;
                if (r.underline == Microsoft.Office.Core.MsoTriState.msoTrue)
                    fsty |= FontStyle.Underline;
                richTextBox.SelectionFont = new Font(r.fontName, r.fontSize, fsty);
                Color fontc = Color.FromArgb(255, Color.FromArgb(r.fontColor));

                // Only the inserted label takes the label's colour.
                int s = 0;
                while (s < r.text_raw.Length)
                {
                    int j = r.text_raw.IndexOf(CalroZa.AddinModule.CLASSIFICATION_LABEL, s);
                    if (j == -1)
                    {
                        richTextBox.SelectionColor = fontc;
                        richTextBox.AppendText(r.text_raw.Substring(s));
                        break;
                    }
                    if (j > s)
                    {
                        richTextBox.SelectionColor = fontc;
                        richTextBox.AppendText(r.text_raw.Substring(s, j - s));
                    }
                    richTextBox.SelectionColor = custc != Color.Empty ? Color.FromArgb(255, custc) : fontc;
                    richTextBox.AppendText(displStr);
                    s = j + CalroZa.AddinModule.CLASSIFICATION_LABEL.Length;
                }
            }
            this.ResumeLayout();
            this.Visible = true;
        }
    }
}

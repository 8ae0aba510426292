/*
 * Shows a thin Word task pane strip with the active document's classification. Before the pane
 * appears, Pane_ADXBeforeTaskPaneShow reads the active document through the add-in module and
 * calls Update. Update writes the configured text runs into a read-only RichTextBox, puts the
 * classification value in place of the label placeholder, and sets the pane height from the
 * rendered lines. Settings come from the add-in's PaneSettings, split into a classified and an
 * unclassified customization; if the matching one is disabled, the pane is hidden.
 */
using AddinExpress.WD;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LorreRex
{
    internal class Pane : ADXWordTaskPane
    {
        #region WinForms Designer
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.RichTextBox richTextBox;
        private System.Windows.Forms.Label label1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            label1 = new Label();
            label1.Location = new System.Drawing.Point(0, 0);
            label1.Size = new System.Drawing.Size(0, 1);
            //
            // richTextBox
            //
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox.DetectUrls = false;
            this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox.Multiline = false;
            this.richTextBox.TabStop = false;
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.ReadOnly = true;
            this.richTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.richTextBox.ShortcutsEnabled = false;
            this.richTextBox.TabIndex = 0;
            this.richTextBox.Text = "";
            this.richTextBox.Enter += new System.EventHandler(this.RichTextBox_Enter);
            //
            // Pane
            //
            this.Padding = new Padding(0, 2, 0, 0);
            this.ClientSize = new System.Drawing.Size(1936, 29);
            this.Controls.Add(this.richTextBox);
            this.Controls.Add(this.label1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Pane";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ELVEDOR Pane";
            this.ClientSizeChanged += new System.EventHandler(this.Pane_ClientSizeChanged);
            this.ADXBeforeTaskPaneShow += new AddinExpress.WD.ADXBeforeTaskPaneShowEventHandler(this.Pane_ADXBeforeTaskPaneShow);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

        /// <summary>
        /// Moves focus to the hidden label as soon as the text box is entered, so the read-only
        /// text never shows a caret or a selection.
        /// </summary>
        private void RichTextBox_Enter(object sender, System.EventArgs e)
        {
            label1.Focus();
        }

        public Pane(): base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Re-centres all paragraphs after every resize. The SelectAll/DeselectAll pair is needed
        /// because SelectionAlignment applies only to the selected paragraphs.
        /// </summary>
        private void Pane_ClientSizeChanged(object sender, EventArgs e)
        {
            ((AddinModule)AddinModule).WriteLog(LogLevel.DEBUG, "Pane-ClientSizeChanged");
            SuspendLayout();
            richTextBox.SelectAll();
            richTextBox.SelectionAlignment = HorizontalAlignment.Center;
            richTextBox.DeselectAll();
            ResumeLayout();
        }

        /// <summary>
        /// labelValue decides the path. Non-empty uses ifClassified and colours the inserted value
        /// with that value's configured colour. Empty uses ifUnclassified and inserts
        /// mDefaultMenuCaption in the run's own colour. A disabled customization hides the pane and
        /// returns before anything is drawn.
        /// </summary>
        internal void Update(string labelName, string labelValue)
        {
            AddinModule _this = (AddinModule)AddinModule;
            PaneSettings ps = _this.GetPaneSettings();
            PaneCustomization pc;

            string settingsName = string.Empty;
            // Stays Color.Empty on the unclassified path. Only the classified path sets it, and
            // that selects the segment-by-segment colouring loop below.
            Color clr = Color.Empty;

            if (labelValue.Length > 0)
            {
                pc = ps.ifClassified;
                if (pc.enabled == true)    // if pane shown for classified
                {
                    settingsName = labelValue;
                    clr = _this.GetClassificationValueData(labelValue).colors.ARGB;
                }
                else
                {
                    Visible = false;
                    return;
                }
            }
            else
            {
                pc = ps.ifUnclassified;
                if (pc.enabled == true)   // if pane shown for unclassified
                {
                    settingsName = _this.mDefaultMenuCaption;
                }
                else
                {
                    Visible = false;
                    return;
                }
            }

            _this.WriteLog(LogLevel.DEBUG, "Form Update: " + settingsName);
            
            SuspendLayout();

            // Alpha is forced to 255, so the configured background is always drawn opaque, on both
            // the pane and the text box.
            richTextBox.BackColor = BackColor = Color.FromArgb(255, pc.bkColor);

            richTextBox.Clear();
            // Multiline is turned on here because the designer creates the box single-line and
            // runs may contain newlines.
            richTextBox.Multiline = true;
            richTextBox.SelectionAlignment = pc.alignment;

            // totalHeight sums finished lines. lineHeight holds the tallest font seen so far on
            // the current line.
            int totalHeight = 0;
            int lineHeight = 0;

            foreach (var run in pc.runs)
            {
                var fntStyle = FontStyle.Regular;
                if (run.bold)
                    fntStyle |= FontStyle.Bold;
                if (run.italic)
                    fntStyle |= FontStyle.Italic;
                if (run.underline)
                    fntStyle |= FontStyle.Underline;

                Font fnt = new Font(run.fontName, run.fontSize, fntStyle);

                lineHeight = fnt.Height > lineHeight ? fnt.Height : lineHeight;

                richTextBox.SelectionFont = fnt;

                var fntColor = Color.FromArgb(run.fontColor);

                // Splits text_raw at each placeholder. With raw text "A", placeholder, "B", it
                // appends "A" in fntColor, then settingsName in clr, then "B" in fntColor. idx
                // jumps past each placeholder, so two adjacent placeholders give the value twice,
                // back to back.
                if (clr != Color.Empty)
                {
                    int idx = 0;
                    while (idx < run.text_raw.Length)
                    {
                        int iLabel = run.text_raw.IndexOf(LorreRex.AddinModule.CLASSIFICATION_LABEL, idx);

                        if (iLabel == -1)
                        {
                            richTextBox.SelectionColor = fntColor;
                            richTextBox.AppendText(run.text_raw.Substring(idx));
                            break;
                        }

                        if (iLabel > idx)
                        {
                            richTextBox.SelectionColor = fntColor;
                            richTextBox.AppendText(run.text_raw.Substring(idx, iLabel - idx));

                        }
                        richTextBox.SelectionColor = clr;
                        richTextBox.AppendText(settingsName);
                        idx = iLabel + LorreRex.AddinModule.CLASSIFICATION_LABEL.Length;
                    }

                }
                else
                {
                    richTextBox.SelectionColor = fntColor;
                    // Stores the substituted text in run.text and then appends it in one colour.
                    run.text = run.text_raw.Replace(LorreRex.AddinModule.CLASSIFICATION_LABEL, settingsName);
                    richTextBox.AppendText(run.text);
                }
                // A newline anywhere in a run closes the current line, and the next line is seeded
                // with this run's font height. Example: heights 16, then 20 with a newline, then
                // 16 gives line one 20 and line two max(20,16)=20, so the total is 40.
                if (run.text_raw.Contains("\n"))
                {
                    totalHeight += lineHeight;
                    lineHeight = fnt.Height;
                }
            }
            // Adds the last line, which has no newline. An empty runs list leaves 0, so the pane
            // is only Padding.Top high.
            totalHeight += lineHeight;

            // Only the height changes; the width is left as it is. Padding.Top (2 from the
            // designer) is added so the top gap is not clipped.
            ClientSize = new Size(ClientSize.Width, totalHeight + Padding.Top);
            ResumeLayout();
            Visible = true;
        }


        /// <summary>
        /// Runs before each show. It hides the pane when HideVisuals returns true; otherwise it
        /// reads whether the active document's format is supported and its classification value.
        /// </summary>
        private void Pane_ADXBeforeTaskPaneShow(object sender, AddinExpress.WD.ADXBeforeTaskPaneShowEventArgs e)
        {
            AddinModule _this = (AddinModule)AddinModule;
            _this.WriteLog(LogLevel.DEBUG, "ADXBeforeTaskPaneShow");

            if (_this.HideVisuals())
            {
                Visible = false;
            }
            else
            {
                string name = string.Empty;
                string value = string.Empty;
                bool supported = false;

                Microsoft.Office.Interop.Word.Document doc = null;
                // Any failure, such as no active document, is swallowed. value stays empty and
                // supported stays false, which hides the pane below.
                try
                {
                    doc = _this.WordApp.ActiveDocument;
                    supported = _this.IsSupportedFormat(doc);
                    value = _this.GetAttributeXml(doc, ref name);
                }
                catch (Exception) { }
                finally
                {
                    // Releases the document's COM wrapper, which is obtained on every show.
                    if (doc != null) Marshal.ReleaseComObject(doc);
                }

                // A found classification is shown even for an unsupported format. A supported
                // document with no value gets the unclassified display.
                if (value.Length > 0)
                {
                    Update(name, value);
                }
                else if (!supported)
                {
                    Visible = false;
                }
                else
                {
                    Update(string.Empty, string.Empty);
                }
            }
        }
    }
}

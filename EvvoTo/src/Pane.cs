/*
 * Excel task pane that shows the active workbook's classification as a thin, read-only banner. The
 * show handlers read the active workbook's label through the add-in module and release the COM
 * workbook. They then either hide the pane or call Update, and the after-show handler also sets
 * the ribbon menu's caption and enabled state. Update takes the classified or unclassified
 * customization from the module's pane settings, writes its runs with the label placeholder filled
 * in, and resizes the pane to fit the text.
 */
using AddinExpress.XL;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace EvvoTo
{
    internal class Pane : ADXExcelTaskPane
    {

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RichTextBox richTextBox;
        private System.Windows.Forms.Label label1;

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

        /// <summary>
        /// Builds the controls in code: a borderless, read-only rich text box that fills the pane,
        /// and a zero-width label that RichTextBox_Enter sends focus to. The starting height of 25
        /// is replaced by Update.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            // label1
            label1 = new System.Windows.Forms.Label();
            label1.Location = new System.Drawing.Point(0, 0);
            label1.Size = new System.Drawing.Size(0, 1);
            // richTextBox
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
            // pane
            // 
            this.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.ClientSize = new System.Drawing.Size(1936, 25);
            this.Controls.Add(this.richTextBox);
            this.Controls.Add(label1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Pane";
            this.Text = "ELVEDOR Pane";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ADXAfterTaskPaneShow += new ADXAfterTaskPaneShowEventHandler(this.Pane_ADXAfterTaskPaneShow);
            this.ResumeLayout(false);
        }

        private void RichTextBox_Enter(object sender, System.EventArgs e)
        {
            // We don't want the focus to shift to the task pane in order to keep focusing on the document
            label1.Focus();
        }


        /// <summary>
        /// Selects all the text so that center alignment applies to every paragraph, then clears
        /// the selection, because SelectionAlignment affects only the selected text.
        /// </summary>
        private void Pane_ClientSizeChanged(object sender, System.EventArgs e)
        {
            ((AddinModule)AddinModule).WriteLog(LogLevel.DEBUG, "Pane-ClientSizeChanged");
            this.SuspendLayout();
            richTextBox.SelectAll();
            richTextBox.SelectionAlignment = HorizontalAlignment.Center;
            richTextBox.DeselectAll();
            this.ResumeLayout();
        }

        /// <summary>
        /// An empty labelValue means the workbook is unclassified. If the matching customization is
        /// disabled, the pane is hidden and nothing else changes.
        /// </summary>
        internal void Update(string labelName, string labelValue)
        {
            AddinModule m = (AddinModule)AddinModule;
            PaneSettings pcst = m.GetPaneSettings();
            string displStr = String.Empty;
            Color custc = Color.Empty;
            PaneCustomization pc;

            if (labelValue.Length > 0)
            {
                pc = pcst.ifClassified;
                if (pc.enabled)
                {
                    displStr = labelValue;
                    // Only the classified case gets a label colour. In the unclassified case custc
                    // stays Color.Empty, so every run goes down the single-Replace branch below.
                    custc = m.GetClassificationValueData(labelValue).colors.ARGB;
                }
                else
                {
                    this.Visible = false;
                    return;
                }
            }
            else
            {
                pc = pcst.ifUnclassified;
                if (pc.enabled)
                {
                    displStr = m.mDefaultMenuCaption;
                }
                else
                {
                    this.Visible = false;
                    return;
                }
            }
            m.WriteLog(LogLevel.DEBUG, "Form Update: " + displStr + ", Visible=" + (this.Visible ? "true" : "false"));

            this.SuspendLayout();
            // FromArgb(255, ...) makes the background fully opaque whatever alpha bkColor carries,
            // and the pane and text box share it.
            this.richTextBox.BackColor = this.BackColor = Color.FromArgb(255, pc.bkColor);
            this.richTextBox.Clear();
            this.richTextBox.Multiline = true;
            this.richTextBox.SelectionAlignment = pc.alignment;

            int resultHeight = 0;
            int currLineHeight = 0;

            foreach (RunPane r in pc.runs)
            {
                FontStyle fsty = FontStyle.Regular;
                if (r.bold)
                    fsty |= FontStyle.Bold;
                if (r.italic)
                    fsty |= FontStyle.Italic;
                if (r.underline)
                    fsty |= FontStyle.Underline;

                Font txtfnt = new Font(r.fontName, r.fontSize, fsty);
                // currLineHeight tracks the tallest font on the current line.
                currLineHeight = txtfnt.Height > currLineHeight ? txtfnt.Height : currLineHeight;
                richTextBox.SelectionFont = txtfnt;
                Color fontc = Color.FromArgb(r.fontColor);

                if (custc != Color.Empty)
                {
                    // Splits the run at each placeholder so the label text takes custc while the
                    // rest keeps fontc. Example with placeholder P and text_raw "Label: P!": j=7,
                    // so "Label: " goes in fontc, then displStr in custc, and s becomes 7 plus P's
                    // length. The next search returns -1, and "!" is appended. A placeholder at
                    // the very end exits the loop with nothing more appended.
                    int s = 0;
                    while (s < r.text_raw.Length)
                    {
                        int j = r.text_raw.IndexOf(EvvoTo.AddinModule.CLASSIFICATION_LABEL, s);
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
                        richTextBox.SelectionColor = custc;
                        richTextBox.AppendText(displStr);
                        s = j + EvvoTo.AddinModule.CLASSIFICATION_LABEL.Length;
                    }
                }
                else
                {
                    richTextBox.SelectionColor = fontc;
                    // The whole run is one colour here, so one Replace is enough; the result is
                    // also stored in r.text.
                    r.text = r.text_raw.Replace(EvvoTo.AddinModule.CLASSIFICATION_LABEL, displStr);
                    richTextBox.AppendText(r.text);
                }

                // Compensate for \n in the string not getting accounted for in CurrLine functionality for multi-line RunPane
                if (r.text_raw.Contains("\n"))
                {
                    // Example: run heights 20 then 16, with the second run containing a newline.
                    // Run two keeps currLineHeight at 20, adds it to resultHeight and restarts at
                    // 16. The last line adds 16, giving 36 and a client height of 38 with the
                    // 2-pixel top padding.
                    resultHeight += currLineHeight;
                    currLineHeight = txtfnt.Height;
                }
            }
            // Add the last line's size
            resultHeight += currLineHeight;

            this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, resultHeight + this.Padding.Top);
            this.ResumeLayout();
        }

        /// <summary>
        /// A failure while reading the active workbook, such as when there is none, counts as no
        /// label and an unsupported file, which hides the pane. A labelled workbook is shown. An
        /// unlabelled supported one is hidden under AGENT or ADHOC_ONLY and otherwise shown as
        /// unclassified.
        /// </summary>
        private void Pane_ADXBeforeTaskPaneShow(object sender, ADXBeforeTaskPaneShowEventArgs e)
        {
            AddinModule m = (AddinModule)AddinModule;
            m.WriteLog(LogLevel.DEBUG, "ADXBeforeTaskPaneShow");

            if (m.HideVisuals())
            {
                this.Visible = false;
                return;
            }

            String DOK_LABEL = String.Empty;
            String fileName = String.Empty;
            bool fileNameNotEmpty = false;
            Excel.Workbook workbook = null;
            try
            {
                workbook = m.ExcelApp.ActiveWorkbook;
                fileNameNotEmpty = m.IsSupportedFormat(workbook);
                DOK_LABEL = m.GetAttributeXml(workbook, ref fileName);
            }
            catch (Exception)
            {
                DOK_LABEL = string.Empty;
                fileNameNotEmpty = false;
            }
            finally
            {
                // Releases the COM reference from ActiveWorkbook on every path, including after an
                // exception.
                if (workbook != null)
                {
                    Marshal.ReleaseComObject(workbook);
                }
            }

            if (DOK_LABEL.Length > 0)
            {
                Update(fileName, DOK_LABEL);

                return;
            }
            if (!fileNameNotEmpty)
            {
                this.Visible = false;
                return;
            }
            if (((m.mClassificationStatus == CLASSIFICATION_STATUS.AGENT) || (m.mClassificationStatus == CLASSIFICATION_STATUS.ADHOC_ONLY)))
            {
                this.Visible = false;
                return;
            }
            Update(String.Empty, String.Empty);
        }

        /// <summary>
        /// Same reading steps as the before-show handler, but an unlabelled supported workbook is
        /// shown as unclassified under every status. The ribbon menu is kept in step: the label
        /// becomes its caption, an unsupported workbook disables it, and an unclassified one shows
        /// mDefaultMenuCaption.
        /// </summary>
        private void Pane_ADXAfterTaskPaneShow(object sender, ADXAfterTaskPaneShowEventArgs e)
        {
            AddinModule m = (AddinModule)AddinModule;
            m.WriteLog(LogLevel.DEBUG, "ADXAfterTaskPaneShow");
            if (m.HideVisuals())
            {
                this.Visible = false;
                return;
            }

            string DOK_LABEL = string.Empty;
            String fileName = String.Empty;
            bool fileNameNotEmpty = false;
            Excel.Workbook workbook = null;
            try
            {
                workbook = m.ExcelApp.ActiveWorkbook;
                fileNameNotEmpty = m.IsSupportedFormat(workbook);
                DOK_LABEL = m.GetAttributeXml(workbook, ref fileName);
            }
            catch (Exception)
            {
                DOK_LABEL = string.Empty;
                fileNameNotEmpty = false;
            }
            finally
            {
                if (workbook != null)
                {
                    Marshal.ReleaseComObject(workbook);
                }
            }

            if (DOK_LABEL.Length > 0)
            {
                Update(fileName, DOK_LABEL);

                m.adxRibbonMenu1.Caption = DOK_LABEL;
                m.adxRibbonMenu1.Enabled = true;
                return;
            }
            if (!fileNameNotEmpty)
            {
                this.Visible = false;
                m.adxRibbonMenu1.Enabled = false;
                return;
            }
            Update(string.Empty, string.Empty);
            m.adxRibbonMenu1.Caption = m.mDefaultMenuCaption;
            m.adxRibbonMenu1.Enabled = true;
        }
    }
}

/*
 * Shows the classification of the current Outlook item as a colored text banner in an Add-in
 * Express form attached to inspector and explorer windows. Before the form is shown,
 * Pane_ADXBeforeFormShow takes the inspector's current item or the explorer's single selected item
 * and asks AddinModule for its classification. Sent items are read from internet headers and
 * unsent items from the item itself; the result either hides the form or goes to Update. Update
 * picks the classified or unclassified customization from the module's pane settings, renders its
 * styled runs with the label placeholder replaced, and resizes the form to fit.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AddinExpress.OL;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CyreVel
{
    internal class Pane : ADXOlForm
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Read-only display whose content is rebuilt from scratch by Update.
        /// </summary>
        private RichTextBox richTextBox;
        /// <summary>
        /// Near-invisible label that exists to take focus away from the text box.
        /// </summary>
        private Label label1;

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

        #region Component Designer generated code

        /// <summary>
        /// The text box fills the form, starts single-line, and takes no tab stop or shortcuts. The
        /// form gets a 2-pixel top padding that Update adds to the computed height.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            // label1
            this.label1 = new Label();
            this.label1.Location = new Point(0, 0);
            this.label1.Size = new Size(0, 1);
            this.label1.TabIndex = 0;

            // richTextBox
            this.richTextBox = new RichTextBox();
            this.richTextBox.BorderStyle = BorderStyle.None;
            this.richTextBox.DetectUrls = false;
            this.richTextBox.Dock = DockStyle.Fill;
            this.richTextBox.Multiline = false;
            this.richTextBox.TabStop = false;
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.ReadOnly = true;
            this.richTextBox.ScrollBars = RichTextBoxScrollBars.None;
            this.richTextBox.ShortcutsEnabled = false;
            this.richTextBox.TabIndex = 0;
            this.richTextBox.Text = "";
            this.richTextBox.Enter += new System.EventHandler(this.RichTextBox_Enter);

            // Pane
            this.Padding = new Padding(0, 2, 0, 0);
            this.ClientSize = new Size(1936, 29);
            this.Controls.Add(this.richTextBox);
            this.Controls.Add(this.label1);
            this.Location = new Point(0, 0);
            this.Name = "Pane";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ELVEDOR Pane";
            this.ADXBeforeFormShow += new ADXOlForm.BeforeFormShow_EventHandler(this.Pane_ADXBeforeFormShow);
            this.ClientSizeChanged += new System.EventHandler(this.Pane_ClientSizeChanged);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Focus that lands on the text box is moved to the tiny label, so the read-only text never
        /// keeps a caret or keyboard focus.
        /// </summary>
        private void RichTextBox_Enter(object sender, System.EventArgs e)
        {
            label1.Focus();
        }

        private void Pane_ClientSizeChanged(object sender, System.EventArgs e)
        {
            ((AddinModule)AddinModule).WriteLog(LogLevel.DEBUG, "Pane-ClientSizeChanged");
            this.SuspendLayout();
            // Selecting and then deselecting the whole text leaves nothing highlighted after the
            // form is resized.
            richTextBox.SelectAll();
            richTextBox.DeselectAll();
            this.ResumeLayout();
        }

        /// <summary>
        /// Renders classData into the pane, or the unclassified text when classData is null. A
        /// disabled customization hides the pane and returns without touching the text.
        /// </summary>
        internal void Update(ClassificationData classData)
        {
            AddinModule module = (AddinModule)AddinModule;
            PaneSettings settings = module.GetPaneSettings();

            PaneCustomization customization;
            string displayedLabelValue = string.Empty;
            // Stays Empty for unclassified items, which later selects the plain replace path with
            // no separate label color.
            Color classificationColor = Color.Empty;

            if (classData != null)
            {
                customization = settings.ifClassified;
                if (customization.enabled)
                {
                    displayedLabelValue = classData.labelValue;
                    // The label value's own color comes from the module's value data and is
                    // applied only to the inserted label text.
                    classificationColor = module.GetClassificationValueData(classData.labelValue).colors.ARGB;
                }
                else
                {
                    this.Visible = false;
                    return;
                }
            }
            else
            {
                customization = settings.ifUnclassified;
                if (customization.enabled)
                {
                    // Unclassified items show the module's default menu caption wherever the
                    // placeholder appears.
                    displayedLabelValue = module.mDefaultMenuCaption;
                }
                else
                {
                    this.Visible = false;
                    return;
                }
            }

            module.WriteLog(LogLevel.DEBUG, "Form Update: " + displayedLabelValue);

            // Layout is suspended while the text and size change. The background uses the
            // customization color with alpha forced to 255, on both the form and the text box.
            this.SuspendLayout();

            // Background color
            richTextBox.BackColor = this.BackColor = Color.FromArgb(255, customization.bkColor);
            richTextBox.Clear();
            // Multiline is switched on before appending so newlines in runs produce separate
            // lines; the designer leaves it off.
            richTextBox.Multiline = true;
            richTextBox.SelectionAlignment = customization.alignment;

            // textBoxH sums the heights of finished lines; tempH holds the tallest font height on
            // the line being built.
            int textBoxH = 0;
            int tempH = 0;

            // The selection font and color are set before each append so the appended text takes
            // that run's style.
            foreach (Run run in customization.runs)
            {
                FontStyle mStyle = FontStyle.Regular;
                if (run.bold) mStyle |= FontStyle.Bold;
                if (run.italic) mStyle |= FontStyle.Italic;
                if (run.underline) mStyle |= FontStyle.Underline;

                // Font built from the run's name, size and bold, italic and underline flags; tempH
                // keeps the largest font height seen on the current line.
                Font mFont = new Font(run.fontName, run.fontSize, mStyle);
                tempH = mFont.Height > tempH ? mFont.Height : tempH;
                richTextBox.SelectionFont = mFont;

                // The run color comes from a packed ARGB integer, alpha included.
                Color runColor = Color.FromArgb(run.fontColor);

                // With a classification color, the text is split at each placeholder so the
                // surrounding text gets the run color and the inserted value gets the
                // classification color.
                if (classificationColor != Color.Empty)
                {
                    // Replace CLASSIFICATION_LABEL with actual value in divided font colors
                    int idx = 0;
                    // Example: for text_raw "A" + placeholder + "B", the search finds the
                    // placeholder at 1, appends "A" in the run color, appends the label value in
                    // the classification color, and moves idx past the placeholder. The next
                    // search finds nothing, so "B" is appended. Text ending with the placeholder
                    // ends the loop with no tail, and empty text appends nothing.
                    while (idx < run.text_raw.Length)
                    {
                        int cidx = run.text_raw.IndexOf(CyreVel.AddinModule.CLASSIFICATION_LABEL, idx);
                        if (cidx == -1)
                        {
                            richTextBox.SelectionColor = runColor;
                            richTextBox.AppendText(run.text_raw.Substring(idx));
                            break;
                        }
                        else
                        {
                            if (cidx > idx)
                            {
                                richTextBox.SelectionColor = runColor;
                                richTextBox.AppendText(run.text_raw.Substring(idx, cidx - idx));
                            }
                            richTextBox.SelectionColor = classificationColor;
                            richTextBox.AppendText(displayedLabelValue);
                            idx = cidx + CyreVel.AddinModule.CLASSIFICATION_LABEL.Length;
                        }
                    }
                }
                else
                {
                    richTextBox.SelectionColor = runColor;
                    // Without a classification color, every placeholder is replaced in one pass
                    // and the run is appended in its own color.
                    string text = run.text_raw.Replace(CyreVel.AddinModule.CLASSIFICATION_LABEL, displayedLabelValue);
                    richTextBox.AppendText(text);
                }

                // A run containing a newline closes the current line: its tallest height is added,
                // and the next line starts at this run's font height. Example: heights 16, then 20
                // with a newline, then 14 give textBoxH 20 after the second run, and tempH stays
                // 20 through the third.
                if (run.text_raw.Contains("\n"))
                {
                    textBoxH += tempH;
                    tempH = mFont.Height;
                }
            }

            // Adds the last open line, so the example totals 40. The form height becomes 42 once
            // the designer's top padding of 2 is added.
            textBoxH += tempH;

            this.ClientSize = new Size(this.ClientSize.Width, textBoxH + this.Padding.Top);
            this.ResumeLayout();
        }

        /// <summary>
        /// Runs before Outlook shows the pane and decides both its visibility and its content from
        /// the current item.
        /// </summary>
        private void Pane_ADXBeforeFormShow()
        {
            AddinModule module = (AddinModule)AddinModule;
            module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow");

            // The module can suppress the pane entirely before any item is read.
            if (module.HideForm())
            {
                this.Visible = false;
                return;
            }

            // For inspector
            if (InspectorObj != null)
            {
                object item = null;
                try
                {
                    // For mail and meeting items, a sent item without a complete label hides the
                    // pane. An unsent one instead shows the unclassified banner through
                    // Update(null).
                    item = (InspectorObj as Outlook.Inspector).CurrentItem;
                    if (item is Outlook.MailItem)
                    {
                        Outlook.MailItem mailItem = (Outlook.MailItem)item;
                        if (mailItem.Sent)
                        {
                            module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow(Inspector): mailItem, sent");
                            ClassificationData classData = module.GetClassificationAsInternetHeader(item as Outlook.MailItem);
                            // A classification counts only when both the label name and the label
                            // value are non-empty.
                            if (classData != null && classData.labelName.Length > 0 && classData.labelValue.Length > 0)
                            {
                                Update(classData);
                            }
                            else
                            {
                                this.Visible = false;
                            }
                        }
                        else
                        {
                            module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow(Inspector): mailItem, unsent");
                            ClassificationData classData = module.GetClassification(mailItem);
                            if (classData != null && classData.labelName.Length > 0 && classData.labelValue.Length > 0)
                            {
                                Update(classData);
                            }
                            else
                            {
                                Update(null);
                            }
                        }
                    }
                    else if (item is Outlook.MeetingItem)
                    {
                        Outlook.MeetingItem meetingItem = item as Outlook.MeetingItem;
                        if (meetingItem.Sent)
                        {
                            module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow(Inspector): meetingItem, sent, MessageClass = " + meetingItem.MessageClass);
                            ClassificationData classData = module.GetClassificationAsInternetHeader(item);
                            if (classData != null && classData.labelName.Length > 0 && classData.labelValue.Length > 0)
                            {
                                Update(classData);
                            }
                            else
                            {
                                this.Visible = false;
                            }
                        }
                        else
                        {
                            module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow(Inspector): meetingItem, unsent, MessageClass = " + meetingItem.MessageClass);
                            ClassificationData classData = module.GetClassification(item);
                            if (classData != null && classData.labelName.Length > 0 && classData.labelValue.Length > 0)
                            {
                                Update(classData);
                            }
                            else
                            {
                                Update(null);
                            }
                        }
                    }
                    else if (item is Outlook.AppointmentItem)
                    {
                        module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow(Inspector): AppointmentItem, MeetingStatus = " + (item as Outlook.AppointmentItem).MeetingStatus.ToString());
                        // Appointments have no sent check in this branch and are read with
                        // GetClassification.
                        ClassificationData classData = module.GetClassification(item);
                        if (classData != null && classData.labelName.Length > 0 && classData.labelValue.Length > 0)
                        {
                            Update(classData);
                        }
                        else
                        {
                            Update(null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    module.WriteLog(LogLevel.EXCEPTION, "ADXBeforeFormShow(Inspector): " + ex.Message);
                }
                finally
                {
                    // The current item is released in every case, including exceptions. Item types
                    // other than mail, meeting or appointment leave the pane's visibility
                    // untouched here.
                    if (item != null) Marshal.ReleaseComObject(item);
                }
            }

            // For explorer
            if (ExplorerObj != null)
            {
                Outlook.Selection sel = null;
                object tempItem = null;
                try
                {
                    sel = (ExplorerObj as Outlook.Explorer).Selection;
                    // Only a single selected item is displayed; zero or several selected items
                    // hide the pane.
                    if (sel.Count == 1)
                    {
                        tempItem = sel[1];
                        if (tempItem is Outlook.MailItem)
                        {
                            Outlook.MailItem mailItem = tempItem as Outlook.MailItem;
                            // Mail that is already submitted hides the pane; the early return
                            // still runs the finally block that releases the COM objects.
                            if (mailItem.Submitted)
                            {
                                this.Visible = false;
                                module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow(Explorer): a submitted MailItem, skipping.");
                                return;
                            }
                            if (mailItem.Sent)
                            {
                                module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow(Explorer): mailItem, sent");
                                ClassificationData classData = module.GetClassificationAsInternetHeader(mailItem);
                                if (classData != null && classData.labelName.Length > 0 && classData.labelValue.Length > 0)
                                {
                                    Update(classData);
                                }
                                else
                                {
                                    this.Visible = false;
                                }
                            }
                            else
                            {
                                module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow(Explorer): mailItem, unsent");
                                ClassificationData classData = module.GetClassification(mailItem);
                                if (classData != null && classData.labelName.Length > 0 && classData.labelValue.Length > 0)
                                {
                                    Update(classData);
                                }
                                else
                                {
                                    Update(null);
                                }
                            }
                        }
                        else if (tempItem is Outlook.MeetingItem)
                        {
                            Outlook.MeetingItem meetingItem = tempItem as Outlook.MeetingItem;
                            // A meeting item hides the pane while the Outbox is the current
                            // folder.
                            if (module.IsOutboxCurrentFolder(ExplorerObj as Outlook.Explorer))
                            {
                                this.Visible = false;
                                module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow(Explorer): a MeetingItem in Outbox, skipping.");
                                return;
                            }
                            if (meetingItem.Sent)
                            {
                                module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow(Explorer): meetingItem, sent, MessageClass = " + meetingItem.MessageClass);
                                ClassificationData classData = module.GetClassificationAsInternetHeader(tempItem);
                                if (classData != null && classData.labelName.Length > 0 && classData.labelValue.Length > 0)
                                {
                                    Update(classData);
                                }
                                else
                                {
                                    this.Visible = false;
                                }
                            }
                            else
                            {
                                module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow(Explorer): meetingItem, unsent, not submitted(!), MessageClass = " + meetingItem.MessageClass);
                                ClassificationData classData = module.GetClassification(tempItem);
                                if (classData != null && classData.labelName.Length > 0 && classData.labelValue.Length > 0)
                                {
                                    Update(classData);
                                }
                                else
                                {
                                    Update(null);
                                }
                            }
                        }
                        else if (tempItem is Outlook.AppointmentItem)
                        {
                            ClassificationData classData = module.GetClassification(tempItem);
                            if (classData != null && classData.labelName.Length > 0 && classData.labelValue.Length > 0)
                            {
                                Update(classData);
                            }
                            else
                            {
                                Update(null);
                            }
                        }
                        else
                        {
                            // Any other selected item type hides the pane.
                            this.Visible = false;
                            module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow(Explorer): usupported item");
                        }
                    }
                    else
                    {
                        this.Visible = false;
                        module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow(Explorer): selection.Count == 0");
                    }
                }
                catch (Exception ex)
                {
                    module.WriteLog(LogLevel.EXCEPTION, "ADXBeforeFormShow(Explorer): " + ex.Message);
                }
                finally
                {
                    // The item and the selection are released separately and each is null-checked,
                    // since an exception may stop either read from happening.
                    if (tempItem != null) Marshal.ReleaseComObject(tempItem);
                    if (sel != null) Marshal.ReleaseComObject(sel);
                }
            }
        }
    }
}

/*
 * Shows a one-line classification bar docked in an Outlook window: a bordered panel holding a
 * black name label and a red value label, centered side by side. Before the form appears,
 * ELVEDORClassifier_ADXBeforeFormShow takes the mail open in an inspector or the single mail
 * selected in an explorer and asks the AddinModule for its classification: from internet headers
 * for sent mail, from the item otherwise. It then either hides the bar or passes the result to
 * Update. Update and the client-size handler use the same centering arithmetic, so the labels stay
 * centered after text changes and after resizes.
 */
using System;

namespace CyreVel
{
    internal class ELVEDORClassifier : AddinExpress.OL.ADXOlForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// label1 holds the label name with a two-space indent and a trailing colon; label2 holds
        /// the value, drawn in red directly after it.
        /// </summary>
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label label2;
        /// <summary>
        /// Fills the client area and hosts both labels; Update gives it one BackColor for a real
        /// classification and another for the default prompt.
        /// </summary>
        public System.Windows.Forms.Panel panel1;

        public ELVEDORClassifier()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
            this.label1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(0, 2);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 20);
            this.label1.TabIndex = 0;
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(100, 2);
            this.label2.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0, 20);
            this.label2.TabIndex = 1;
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1599, 29);
            this.panel1.TabIndex = 2;
            //
            // ELVEDORClassifier
            //
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1599, 29);
            this.Controls.Add(this.panel1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ELVEDORClassifier";
            this.Text = "";
            this.ADXBeforeFormShow += new AddinExpress.OL.ADXOlForm.BeforeFormShow_EventHandler(this.ELVEDORClassifier_ADXBeforeFormShow);
            this.ClientSizeChanged += new System.EventHandler(this.ELVEDORClassifier_ClientSizeChanged);
            this.ADXFolderSwitch += new AddinExpress.OL.ADXOlForm.ADXFolderSwitchEventHandler(this.ELVEDORClassifier_ADXFolderSwitch);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Labels are placed by absolute Location, so their positions are recomputed on every
        /// resize. Both widths are measured with label1's font, and the pair starts at half the
        /// leftover width. With a 1599-pixel panel and text widths 150 and 100, x = (1599 - 250) /
        /// 2 = 674 and label2 starts at 824; if the text is wider than the panel, x goes negative.
        /// </summary>
        private void ELVEDORClassifier_ClientSizeChanged(object sender, System.EventArgs e)
        {
            ((AddinModule)this.AddinModule).WriteLog(LogLevel.DEBUG, "Form-ClientSizeChanged");
            this.SuspendLayout();
            System.Drawing.Size size1 = System.Windows.Forms.TextRenderer.MeasureText(label1.Text, label1.Font);
            System.Drawing.Size size2 = System.Windows.Forms.TextRenderer.MeasureText(label2.Text, label1.Font);
            int x = (panel1.Width - size1.Width - size2.Width) / 2;

            // Vertical centering: with the panel at y 0, height 29 and a label 20 high, y = 0 +
            // (29 - 20) / 2 = 4 by integer division, and label2 reuses that y.
            label1.Location = new System.Drawing.Point(x, panel1.Location.Y + (panel1.Size.Height - label1.Size.Height) / 2);
            label2.Location = new System.Drawing.Point(x + size1.Width, label1.Location.Y);
            this.ResumeLayout();
        }

		/// <summary>
		/// A non-null classData shows its name and value on a gold background. Null shows the fixed
		/// text "Classification:" with the module's default menu caption on a lighter background.
		/// Text is set before measuring, so the centering uses the new widths.
		/// </summary>
		internal void Update(ClassificationData classData)
		{
			if (classData != null)
			{
				((AddinModule)this.AddinModule).WriteLog(LogLevel.DEBUG, "Form Update: " + classData.labelName + ": " + classData.labelValue);
				this.SuspendLayout();
				label1.Text = "  " + classData.labelName + ": ";
				label2.Text = classData.labelValue;
				System.Drawing.Size size1 = System.Windows.Forms.TextRenderer.MeasureText(label1.Text, label1.Font);
				System.Drawing.Size size2 = System.Windows.Forms.TextRenderer.MeasureText(label2.Text, label1.Font);
				int x = (panel1.Width - size1.Width - size2.Width) / 2;

                label1.Location = new System.Drawing.Point(x, panel1.Location.Y + (panel1.Size.Height - label1.Size.Height) / 2);
                label2.Location = new System.Drawing.Point(x + size1.Width, label1.Location.Y);

                panel1.BackColor = System.Drawing.Color.FromArgb(255, 255, 215, 0);
                this.ResumeLayout();
			}
			else	// classData == null
			{
				((AddinModule)this.AddinModule).WriteLog(LogLevel.DEBUG, "Form Update: white form");
				this.SuspendLayout();
				label1.Text = "  Classification: ";
				label2.Text = ((AddinModule)this.AddinModule).mDefaultMenuCaption;
				System.Drawing.Size size1 = System.Windows.Forms.TextRenderer.MeasureText(label1.Text, label1.Font);
				System.Drawing.Size size2 = System.Windows.Forms.TextRenderer.MeasureText(label2.Text, label1.Font);
				int x = (panel1.Width - size1.Width - size2.Width) / 2;

				label1.Location = new System.Drawing.Point(x, panel1.Location.Y + (panel1.Size.Height - label1.Size.Height) / 2);
				label2.Location = new System.Drawing.Point(x + size1.Width, label1.Location.Y);

				panel1.BackColor = System.Drawing.Color.FromArgb(255, 254, 249, 222);
				this.ResumeLayout();
			}
		}
        private void ELVEDORClassifier_ADXFolderSwitch(
            object sender, AddinExpress.OL.ADXOlForm.ADXFolderSwitchEventArgs args)
        {
        }

		/// <summary>
		/// Runs each time the form is about to show. If the module's HideForm returns true, the
		/// form is hidden and nothing else runs. The inspector and explorer cases are checked one
		/// after the other, each in its own try block, so a failure in one is logged and swallowed
		/// without stopping the other.
		/// </summary>
		private void ELVEDORClassifier_ADXBeforeFormShow()
		{
			AddinModule module = (AddinModule)this.AddinModule;
			module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow");
			if (module.HideForm())
			{
				this.Visible = false;
				return;
			}
			if (this.InspectorObj != null)
			{
				Microsoft.Office.Interop.Outlook.Inspector inspector =
					this.InspectorObj as Microsoft.Office.Interop.Outlook.Inspector;
				object item = null;
				try
				{
					// Only mail items are handled; for any other item in an inspector nothing
					// changes, and the form keeps its current visibility and text.
					if ((item = inspector.CurrentItem) is Microsoft.Office.Interop.Outlook.MailItem)
					{
						Microsoft.Office.Interop.Outlook.MailItem mailItem = (Microsoft.Office.Interop.Outlook.MailItem)item;
						// For sent mail the bar is shown only when both name and value are
						// non-empty; otherwise it is hidden.
						if (mailItem.Sent)	// Sent mail
						{
							module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow: mailItem sent");
							ClassificationData cd = module.GetClassificationAsInternetHeader(item as Microsoft.Office.Interop.Outlook.MailItem);
							if (cd != null && cd.labelName.Length > 0 && cd.labelValue.Length > 0)
							{
								this.Update(cd);
							}
							else
							{
								this.Visible = false;
							}
						}
						else				// Unsent mail
						{
							module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow: mailItem unsent");
							// Unsent mail without a complete classification is hidden under the
							// AGENT and ADHOC_ONLY statuses; under any other status Update(null)
							// shows the default prompt.
							ClassificationData cd = module.GetClassification(mailItem);
							if (cd != null && cd.labelName.Length > 0 && cd.labelValue.Length > 0)
							{
								this.Update(cd);
							}
							else if (module.mClassificationStatus == CLASSIFICATION_STATUS.AGENT ||
								     module.mClassificationStatus == CLASSIFICATION_STATUS.ADHOC_ONLY)
							{
								this.Visible = false;
							}
							else
							{
								this.Update(null);
							}
						}
					}
				}
				catch (Exception ex)
				{
					module.WriteLog(LogLevel.EXCEPTION, "ADXBeforeFormShow-inspector: " + ex.Message);
				}
				finally
				{
					if (item != null)
						System.Runtime.InteropServices.Marshal.ReleaseComObject(item);
				}
			}
			if (this.ExplorerObj != null)
			{
				Microsoft.Office.Interop.Outlook.Selection selection = null;
				object item = null;
				try
				{
					// The bar is used only when exactly one item is selected, and Outlook
					// collections are 1-based, hence selection[1]. With zero or several items
					// selected, or a non-mail item, the form is hidden.
					if ((selection = ((Microsoft.Office.Interop.Outlook.Explorer)this.ExplorerObj).Selection).Count == 1)
					{
						item = selection[1];
						if (item is Microsoft.Office.Interop.Outlook.MailItem)
						{
							Microsoft.Office.Interop.Outlook.MailItem mailItem = (Microsoft.Office.Interop.Outlook.MailItem)item;
							if (mailItem.Sent)	// Sent mail
							{
								module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow: mailItem sent");
								ClassificationData cd = module.GetClassificationAsInternetHeader(item as Microsoft.Office.Interop.Outlook.MailItem);
								if (cd != null && cd.labelName.Length > 0 && cd.labelValue.Length > 0)
								{
									this.Update(cd);
								}
								else
								{
									this.Visible = false;
								}
							}
							else				// Unsent mail
							{
								module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow: mailItem unsent");
								ClassificationData cd = module.GetClassification(mailItem);
								if (cd != null && cd.labelName.Length > 0 && cd.labelValue.Length > 0)
								{
									this.Update(cd);
								}
								else if (module.mClassificationStatus == CLASSIFICATION_STATUS.AGENT ||
									     module.mClassificationStatus == CLASSIFICATION_STATUS.ADHOC_ONLY)
								{
									this.Visible = false;
								}
								else
								{
									this.Update(null);
								}
							}
						}
						else
						{
							this.Visible = false;
							module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow: item is not Outlook.MailItem");
						}
					}
					else
					{
						this.Visible = false;
						module.WriteLog(LogLevel.DEBUG, "ADXBeforeFormShow: selection.Count == 0");
					}
				}
				catch (Exception ex)
				{
					module.WriteLog(LogLevel.EXCEPTION, "ADXBeforeFormShow-explorer: " + ex.Message);
				}
				finally
				{
					// Both item and selection are COM references fetched in this block, so each is
					// released whether or not it threw.
					if (item != null)
						System.Runtime.InteropServices.Marshal.ReleaseComObject(item);
					if (selection != null)
						System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
				}
			}
		}

		#endregion
	}
}

namespace EvvoTo
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using AddinExpress.MSO;
    using AddinExpress.XL;

    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Wires the ribbon menu into the built-in Home tab ahead of the Clipboard group. It also
        /// sets up the right-docked task pane, which cannot be hidden or minimised, the Excel
        /// application events, and the intercepted built-in send and export commands. Every handler
        /// named here must exist with the matching delegate signature.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxRibbonTab1 = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup1 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonMenu1 = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.imageList32 = new System.Windows.Forms.ImageList(this.components);
            this.imageList16 = new System.Windows.Forms.ImageList(this.components);
            this.adxExcelTaskPanesManager1 = new AddinExpress.XL.ADXExcelTaskPanesManager(this.components);
            this.adxExcelTaskPanesCollectionItem1 = new AddinExpress.XL.ADXExcelTaskPanesCollectionItem(this.components);
            this.adxExcelAppEvents1 = new AddinExpress.MSO.ADXExcelAppEvents(this.components);
            this.adxRibbonCommand_FileSaveAsPdfOrXps = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileSendAsAttachment = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileInternetFax = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            // 
            // adxRibbonTab1
            // 
            this.adxRibbonTab1.Caption = "adxRibbonTab1";
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroup1);
            this.adxRibbonTab1.Id = "adxRibbonTab_cadc19ddb8704340805784dd74d156c6";
            this.adxRibbonTab1.IdMso = "TabHome";
            this.adxRibbonTab1.Ribbons = AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook;
            // 
            // adxRibbonGroup1
            // 
            this.adxRibbonGroup1.Caption = "Classification";
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonMenu1);
            this.adxRibbonGroup1.Id = "adxRibbonGroup_6420201b64524a6bba69b074ba7c4de4";
            this.adxRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup1.InsertBeforeIdMso = "GroupClipboard";
            this.adxRibbonGroup1.Ribbons = AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook;
            this.adxRibbonGroup1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroup1_PropertyChanging);
            // 
            // adxRibbonMenu1
            // 
            this.adxRibbonMenu1.Caption = "Unclassified";
            this.adxRibbonMenu1.Dynamic = true;
            this.adxRibbonMenu1.Id = "adxRibbonMenu_cb7242762a4247a58b912ff08838e08d";
            this.adxRibbonMenu1.Image = 0;
            this.adxRibbonMenu1.ImageList = this.imageList32;
            this.adxRibbonMenu1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenu1.Ribbons = AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook;
            this.adxRibbonMenu1.ScreenTip = "Classify current workbook";
            this.adxRibbonMenu1.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonMenu1.SuperTip = "Select classification level from the drop down list.";
            this.adxRibbonMenu1.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenu1_OnCreate);
            this.adxRibbonMenu1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenu1_PropertyChanging);
            // 
            // imageList32
            // 
            this.imageList32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList32.ImageStream")));
            this.imageList32.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList32.Images.SetKeyName(0, "Blank32x32.png");
            this.imageList32.Images.SetKeyName(1, "ELVEDOR classifier 32x32-Circle.png");
            // 
            // imageList16
            // 
            this.imageList16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16.ImageStream")));
            this.imageList16.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList16.Images.SetKeyName(0, "ELVEDOR classification dash 16x16.png");
            // 
            // adxExcelTaskPanesManager1
            // 
            this.adxExcelTaskPanesManager1.Items.Add(this.adxExcelTaskPanesCollectionItem1);
            this.adxExcelTaskPanesManager1.ADXError += new AddinExpress.XL.ADXErrorEventHandler(this.adxExcelTaskPanesManager1_ADXError);
            this.adxExcelTaskPanesManager1.SetOwner(this);
            // 
            // adxExcelTaskPanesCollectionItem1
            // 
            this.adxExcelTaskPanesCollectionItem1.IsHiddenStateAllowed = false;
            this.adxExcelTaskPanesCollectionItem1.IsMinimizedStateAllowed = false;
            this.adxExcelTaskPanesCollectionItem1.Position = AddinExpress.XL.ADXExcelTaskPanePosition.msoCTPDockPositionRight;
            this.adxExcelTaskPanesCollectionItem1.Splitter = AddinExpress.XL.ADXExcelSplitter.msoTSNone;
            this.adxExcelTaskPanesCollectionItem1.TaskPaneClassName = "EvvoTo.Pane";
            // 
            // adxExcelAppEvents1
            // 
            this.adxExcelAppEvents1.NewWorkbook += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxExcelAppEvents1_NewWorkbook);
            this.adxExcelAppEvents1.WorkbookOpen += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxExcelAppEvents1_WorkbookOpen);
            this.adxExcelAppEvents1.WorkbookBeforeClose += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxExcelAppEvents1_WorkbookBeforeClose);
            this.adxExcelAppEvents1.WorkbookBeforeSave += new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxExcelAppEvents1_WorkbookBeforeSave);
            this.adxExcelAppEvents1.WorkbookBeforePrint += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxExcelAppEvents1_WorkbookBeforePrint);
            this.adxExcelAppEvents1.WindowResize += new ADXHostWindow_EventHandler(adxExcelAppEvents1_WindowResize);
            this.adxExcelAppEvents1.WindowActivate += new ADXHostWindow_EventHandler(adxExcelAppEvents1_WindowActivate);
            this.adxExcelAppEvents1.WindowDeactivate += new ADXHostWindow_EventHandler(adxExcelAppEvents1_WindowDeactivate);
            this.adxExcelAppEvents1.WorkbookAfterSave += new AddinExpress.MSO.ADXExcelWorkbookAfterSave_EventHandler(this.adxExcelAppEvents1_WorkbookAfterSave);
            // 
            // adxRibbonCommand_FileSaveAsPdfOrXps
            // 
            this.adxRibbonCommand_FileSaveAsPdfOrXps.Id = "adxRibbonCommand_adf538912f7f43af844066f97cf5bf90";
            this.adxRibbonCommand_FileSaveAsPdfOrXps.IdMso = "FileSaveAsPdfOrXps";
            this.adxRibbonCommand_FileSaveAsPdfOrXps.Ribbons = AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook;
            this.adxRibbonCommand_FileSaveAsPdfOrXps.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileSaveAsPdfOrXps_OnAction);
            // 
            // adxRibbonCommand_FileSendAsAttachment
            // 
            this.adxRibbonCommand_FileSendAsAttachment.Id = "adxRibbonCommand_51819143e02948148a47fb2cc0db912f";
            this.adxRibbonCommand_FileSendAsAttachment.IdMso = "FileSendAsAttachment";
            this.adxRibbonCommand_FileSendAsAttachment.Ribbons = AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook;
            this.adxRibbonCommand_FileSendAsAttachment.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileSendAsAttachment_OnAction);
            // 
            // adxRibbonCommand_FileEmailAsPdfEmailAttachment
            // 
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment.Id = "adxRibbonCommand_852d081c757e4cfab40da5171f05deb3";
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment.IdMso = "FileEmailAsPdfEmailAttachment";
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment.Ribbons = AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook;
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileEmailAsPdfEmailAttachment_OnAction);
            // 
            // adxRibbonCommand_FileEmailAsXpsEmailAttachment
            // 
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment.Id = "adxRibbonCommand_64c1fd9324ef4ff2a7919d08b1b5cc01";
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment.IdMso = "FileEmailAsXpsEmailAttachment";
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment.Ribbons = AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook;
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileEmailAsXpsEmailAttachment_OnAction);
            // 
            // adxRibbonCommand_FileInternetFax
            // 
            this.adxRibbonCommand_FileInternetFax.Id = "adxRibbonCommand_0f453ce85b4340cca415139e8b0ab34f";
            this.adxRibbonCommand_FileInternetFax.IdMso = "FileInternetFax";
            this.adxRibbonCommand_FileInternetFax.Ribbons = AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook;
            this.adxRibbonCommand_FileInternetFax.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileInternetFax_OnAction);
            // 
            // AddinModule
            // 
            this.AddinName = "ELVEDOR Classifier";
            this.Description = "ELVEDOR Office Classifier";
            this.RegisterForAllUsers = true;
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.AddinFinalize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinFinalize);
            this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
            this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.AddinModule_OnError);
            this.OnSendMessage += new AddinExpress.MSO.ADXSendMessage_EventHandler(this.AddinModule_OnSendMessage);
            this.OnTaskPaneBeforeShow += new AddinExpress.MSO.ADXTaskPaneBeforeShow_EventHandler(this.AddinModule_OnTaskPaneBeforeShow);
            this.OnTaskPaneAfterShow += new AddinExpress.MSO.ADXTaskPaneAfterShow_EventHandler(this.AddinModule_OnTaskPaneAfterShow);
            this.OnRibbonBeforeCreate += new AddinExpress.MSO.ADXRibbonBeforeCreate_EventHandler(this.AddinModule_OnRibbonBeforeCreate);
        }

        private void adxExcelAppEvents1_WorkbookBeforeClose(object sender, AddinExpress.MSO.ADXHostBeforeActionEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "WorkbookBeforeClose");
            Microsoft.Office.Interop.Excel.Workbook wb = e.HostObject as Microsoft.Office.Interop.Excel.Workbook;
            if (wb == null)
                return;

            INTEGRATION_TYPE integration;
            CLASSIFICATION_STATUS classificationStatus;
            // Both settings are read once under the lock, so every branch below works on the same
            // pair even if the settings change while dialogs are open.
            lock (mSettingsLock)
            {
                integration = mIntegration;
                classificationStatus = mClassificationStatus;
            }

            bool setCustomProp = false;
            string fullLabel = string.Empty;
            string currToken = string.Empty;

            try
            {
                // Returns inside this try still run the finally block, so the workbook is dropped
                // from the tracking lists even when classification is off or not ELVEDOR. Only the
                // null check above skips that cleanup.
                if ((int)classificationStatus == 0 || integration != INTEGRATION_TYPE.ELVEDOR || classificationStatus == CLASSIFICATION_STATUS.ADHOC_ONLY)
                    return;

                if (wb.Saved && !IsSupportedFormat(wb))
                    return;

                string fullName = wb.FullName;
                string fileExt = System.IO.Path.GetExtension(fullName);
                // A workbook whose name has no extension and that has no unsaved changes is left
                // alone.
                if (fileExt == string.Empty && wb.Saved)
                    return;

                // Set for the whole close sequence, including the saves below, and always cleared
                // in the finally block.
                mOnClosing = true;
                bool discoveredAttribute = false;
                Originator originator = Originator.Adhoc;
                bool xmlOriginator;
                string xmlFullLabel, xmlAbbrev, xmlClsId;
                GetAttributeXmlEx(wb, out fullLabel, out currToken, out xmlOriginator, out xmlFullLabel, out xmlAbbrev, out xmlClsId);

                // A saved workbook that already has a token was handled when it was saved, so
                // nothing more is done here.
                if (wb.Saved && mOnSaveInspectionEnabled && currToken.Length > 0)
                    return;

                // A token counts as an existing classification only for supported formats. The XML
                // originator flag marks a token written by the agent.
                if (currToken.Length > 0 && IsSupportedFormat(wb))
                {
                    discoveredAttribute = true;
                    if (xmlOriginator)
                        originator = Originator.Agent;
                }

                // Under FORCEUSER an existing label is all that is required, so nothing is
                // prompted or saved.
                if (discoveredAttribute && classificationStatus == CLASSIFICATION_STATUS.FORCEUSER)
                    return;

                // Must run before any prompt that reads mLangStrings.
                DefineLanguage();

                if (classificationStatus == CLASSIFICATION_STATUS.FORCEUSER)
                {
                    if (!wb.Saved)
                    {
                        if (!IsSupportedFormat(wb))
                            return;

                        // Yes/No/Cancel follows Excel's own save prompt. Cancel aborts the close.
                        // No marks the workbook saved so Excel closes it without asking again and
                        // the changes are lost. Yes classifies if needed, then saves.
                        DialogResult dr = System.Windows.Forms.MessageBox.Show(mLangStrings.GetSavePrompt() + fullName + "?", "Microsoft Excel", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        if (dr == DialogResult.Cancel)
                            e.Cancel = true;
                        else if (dr == DialogResult.No)
                            wb.Saved = true;
                        else
                        {
                            if (!discoveredAttribute)
                            {
                                // A negative result means the user chose no level. The close is
                                // cancelled so an unsaved workbook is never closed unclassified.
                                if (ShowClassificationMenu(out currToken) < 0)
                                {
                                    e.Cancel = true;
                                    return;
                                }

                                SaveAttributeXml(wb, currToken, Originator.ForcedUser);
                                setCustomProp = true;
                                UpdateVisuals(false);
                            }

                            // If the save fails, the close is cancelled so the user's changes stay
                            // open.
                            if (!SaveFile(wb))
                            {
                                e.Cancel = true;
                                return;
                            }

                            if (IsSupportedFormat(wb) && fileExt == string.Empty && (wb.FileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel8 || wb.FileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel5))
                            {
                                // Final save to segregate classification
                                SaveAttributeXml(wb, currToken, Originator.ForcedUser);
                                if (!wb.Saved)
                                    wb.Save();
                            }
                        }
                    }
                    else if (!discoveredAttribute)
                    {
                        // For a workbook with no unsaved changes, the user is asked for a label
                        // only when AttemptedToSave holds. Otherwise it closes as is.
                        if (!AttemptedToSave(wb))
                            return;

                        if (ShowClassificationMenu(out currToken) < 0)
                            e.Cancel = true;
                        else
                        {
                            SaveAttributeXml(wb, currToken, Originator.ForcedUser);
                            setCustomProp = true;
                            UpdateVisuals(false);
                            // A workbook marked final is not saved. The label is applied to the
                            // open workbook only.
                            if (!wb.Final)
                                wb.Save();
                        }
                    }
                }
                else if (classificationStatus == CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT)
                {
                    if (!wb.Saved)
                    {
                        if (!IsSupportedFormat(wb))
                            return;

                        DialogResult dr = System.Windows.Forms.MessageBox.Show(mLangStrings.GetSavePrompt() + fullName + "?", "Microsoft Excel", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        if (dr == DialogResult.Cancel)
                            e.Cancel = true;
                        else if (dr == DialogResult.No)
                            wb.Saved = true;
                        else
                        {
                            if (!discoveredAttribute)
                            {
                                if (ShowClassificationMenu(out currToken) < 0)
                                {
                                    e.Cancel = true;
                                    return;
                                }

                                originator = Originator.ForcedUser;
                                SaveAttributeXml(wb, currToken, originator);
                                setCustomProp = true;
                                UpdateVisuals(false);
                            }

                            // Inspection runs only when the label came from the agent or the
                            // chosen token is not a top attribute. An empty result means no
                            // change. "__@REMOVE@__" means drop the attribute and ask the user
                            // again. Any other value is a token stored with Originator.Agent.
                            if (originator == Originator.Agent || !IsTopAttribute(currToken))
                            {
                                string attribute = InspectDocument(wb, currToken, originator);
                                if (attribute != string.Empty)
                                {
                                    // The agent has overridden the user's choice, so no user
                                    // classification event is reported unless the user picks again
                                    // from the menu.
                                    setCustomProp = false;
                                    if (attribute == "__@REMOVE@__")
                                    {
                                        DeleteAttributeXml(wb);
                                        UpdateVisuals(false);
                                        if (ShowClassificationMenu(out currToken) < 0)
                                        {
                                            e.Cancel = true;
                                            return;
                                        }
                                        SaveAttributeXml(wb, currToken, Originator.ForcedUser);
                                        setCustomProp = true;
                                    }
                                    else
                                        SaveAttributeXml(wb, attribute, Originator.Agent);
                                }
                            }
                            if (!SaveFile(wb))
                            {
                                e.Cancel = true;
                                return;
                            }
                            // If the saved file is not a supported format, no classification event
                            // is reported for it.
                            if (IsSupportedFormat(wb))
                            {
                                if (fileExt == string.Empty && (wb.FileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel8 || wb.FileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel5))
                                {
                                    // Final save to segregate classification
                                    SaveAttributeXml(wb, currToken, originator);
                                    if (!wb.Saved)
                                        wb.Save();
                                }
                            }
                            else
                                setCustomProp = false;
                        }
                    }
                    else
                    {
                        if (!AttemptedToSave(wb))
                            return;

                        if (!discoveredAttribute)
                        {
                            if (ShowClassificationMenu(out currToken) < 0)
                            {
                                e.Cancel = true;
                                return;
                            }

                            SaveAttributeXml(wb, currToken, Originator.ForcedUser);
                            setCustomProp = true;
                            UpdateVisuals(false);

                            if (!IsTopAttribute(currToken))
                            {
                                string attribute = InspectDocument(wb, currToken, Originator.ForcedUser);
                                if (attribute != string.Empty)
                                {
                                    SaveAttributeXml(wb, attribute, Originator.Agent);
                                    setCustomProp = false;
                                    UpdateVisuals(false);
                                }
                            }
                            if (!wb.Final)
                                wb.Save();
                        }
                        else if (originator == Originator.Agent || !IsTopAttribute(currToken))
                        {
                            string attribute = InspectDocument(wb, currToken, originator);
                            if (attribute != string.Empty)
                            {
                                if (attribute == "__@REMOVE@__")
                                {
                                    DeleteAttributeXml(wb);
                                    UpdateVisuals(false);
                                    if (ShowClassificationMenu(out currToken) < 0)
                                    {
                                        e.Cancel = true;
                                        // The attribute was already deleted before the menu was
                                        // cancelled. Clearing Final and marking the workbook
                                        // unsaved leaves it open as an editable, changed document
                                        // rather than a final one with no label.
                                        if (wb.Final)
                                        {
                                            wb.Final = false;
                                            wb.Saved = false;
                                        }
                                    }
                                    else
                                    {
                                        SaveAttributeXml(wb, currToken, Originator.ForcedUser);
                                        setCustomProp = true;
                                        if (!wb.Final)
                                            wb.Save();
                                    }
                                }
                                else
                                {
                                    SaveAttributeXml(wb, attribute, Originator.Agent);
                                    if (!wb.Final)
                                        wb.Save();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For other statuses the file is saved first and inspected afterwards. It is
                    // saved a second time only when inspection changed or removed the attribute.
                    if (!wb.Saved)
                    {
                        if (!IsSupportedFormat(wb))
                            return;

                        DialogResult dr = System.Windows.Forms.MessageBox.Show(mLangStrings.GetSavePrompt() + fullName + "?", "Microsoft Excel", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        if (dr == DialogResult.Cancel)
                            e.Cancel = true;
                        else if (dr == DialogResult.No)
                            wb.Saved = true;
                        else
                        {
                            if (!SaveFile(wb))
                            {
                                e.Cancel = true;
                                return;
                            }

                            if (IsSupportedFormat(wb))
                            {
                                string attribute = string.Empty;
                                if (originator == Originator.Agent || !IsTopAttribute(currToken))
                                {
                                    attribute = InspectDocument(wb, currToken, originator);
                                }
                                if (attribute != string.Empty)
                                {
                                    if (attribute == "__@REMOVE@__")
                                        DeleteAttributeXml(wb);
                                    else
                                        SaveAttributeXml(wb, attribute, Originator.Agent);

                                    UpdateVisuals(false);
                                    wb.Save();
                                }
                                else if (discoveredAttribute && fileExt.Length <= 0 && (wb.FileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel8 || wb.FileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel5))
                                {
                                    // Final save to segregate classification
                                    SaveAttributeXml(wb, currToken, originator);
                                    wb.Save();
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!AttemptedToSave(wb))
                            return;

                        string attribute = string.Empty;
                        if (originator == Originator.Agent || !IsTopAttribute(currToken))
                        {
                            attribute = InspectDocument(wb, currToken, originator);
                        }
                        if (attribute != string.Empty)
                        {
                            if (attribute == "__@REMOVE@__")
                                DeleteAttributeXml(wb);
                            else
                                SaveAttributeXml(wb, attribute, Originator.Agent);

                            UpdateVisuals(false);
                            if (!wb.Final)
                                wb.Save();
                        }
                    }
                }
            }
            catch (System.Exception Exc)
            {
                // Exceptions are logged and swallowed. The close proceeds unless Cancel had
                // already been set.
                WriteLog(LogLevel.EXCEPTION, "WorkbookBeforeClose: " + Exc.Message);
            }
            finally
            {
                // Tracking is removed only when the close goes ahead. A cancelled close keeps the
                // workbook registered, since it stays open.
                if (!e.Cancel)
                {
                    RemoveDocumentFromList(wb);
                    UnregisterFromClassifiedDocs(wb);
                }
                // This runs even after an exception. The event is sent only when a label was
                // picked from the menu and not later replaced by the agent.
                if ((mSettingsRaw.forceUser.eventReport) && setCustomProp)
                    SendUserClassificationEvent(wb, string.Empty, string.Empty, mSettingsRaw.customPropName, currToken, string.Empty, false);
                mOnClosing = false;
            }
            WriteLog(LogLevel.DEBUG, "WorkbookBeforeClose: done");
        }

        /// <summary>
        /// Runs before a send or export command. It can set e.Cancel to stop it. It classifies the
        /// active workbook only while it has unsaved changes.
        /// </summary>
        private void ProcessBeforePostSend(AddinExpress.MSO.ADXCancelEventArgs e)
        {
            if (mPluginState == PLUGIN_STATUS.OFF)
                return;

            WriteLog(LogLevel.DEBUG, "ProcessBeforePostSend");

            Microsoft.Office.Interop.Excel.Workbook wb = null;

            // For NORDATO the check runs only when a setting restricts or forces classification.
            // CheckNordatoFeatures decides whether to cancel.
            if (mIntegration == INTEGRATION_TYPE.NORDATO)
            {
                if (!mAllowOverrideClassification || mForceUserToJustify || mForceCorrectClassification)
                {
                    try
                    {
                        wb = ExcelApp.ActiveWorkbook;
                        e.Cancel = CheckNordatoFeatures(wb);
                    }
                    catch (System.Exception Exc)
                    {
                        WriteLog(LogLevel.EXCEPTION, "ProcessBeforePostSend: " + Exc.Message);
                    }
                    finally
                    {
                        // ActiveWorkbook returns a new COM reference that must be released here.
                        // The workbook object must not be used after this.
                        if (wb != null)
                            Marshal.ReleaseComObject(wb);
                    }
                }
                return;
            }

            if (mIntegration != INTEGRATION_TYPE.ELVEDOR)
                return;

            bool setCustomProp = false;
            string fullLabel = string.Empty;
            string xmlClsIdOrCustomToken = string.Empty;

            try
            {
                wb = ExcelApp.ActiveWorkbook;

                CLASSIFICATION_STATUS classificationStatus = mClassificationStatus;

                // Only unsaved workbooks in a supported format are handled, and only while on-save
                // inspection is enabled.
                if (!mOnSaveInspectionEnabled || (int)classificationStatus == 0 || classificationStatus == CLASSIFICATION_STATUS.ADHOC_ONLY || !IsSupportedFormat(wb) || wb.Saved)
                    return;

                if ((mLogLevel & LogLevel.DEBUG) != 0)
                    WriteLog(LogLevel.DEBUG, "ProcessBeforePostSend: Final=" + wb.Final.ToString() + ", Saved=" + wb.Saved.ToString() + ", Signed=" + IsSigned(wb).ToString());

                bool discoveredAttribute = false;
                Originator originator = Originator.Adhoc;
                bool xmlOriginator;
                string xmlFullLabel, xmlAbbrev;
                GetAttributeXmlEx(wb, out fullLabel, out xmlClsIdOrCustomToken, out xmlOriginator, out xmlFullLabel, out xmlAbbrev, out string xmlClsId);
                if (xmlClsIdOrCustomToken.Length > 0)
                {
                    discoveredAttribute = true;
                    if (xmlOriginator)
                        originator = Originator.Agent;
                }

                if (classificationStatus == CLASSIFICATION_STATUS.FORCEUSER)
                {
                    if (!discoveredAttribute)
                    {
                        if (ShowClassificationMenu(out xmlClsIdOrCustomToken) < 0)
                            e.Cancel = true;
                        else
                        {
                            originator = Originator.ForcedUser;
                            SaveAttributeXml(wb, xmlClsIdOrCustomToken, originator);
                            setCustomProp = true;
                            UpdateVisuals(false);
                        }
                    }
                }
                else if (classificationStatus == CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT)
                {
                    if (!discoveredAttribute)
                    {
                        if (ShowClassificationMenu(out xmlClsIdOrCustomToken) < 0)
                            e.Cancel = true;
                        else
                        {
                            originator = Originator.ForcedUser;
                            SaveAttributeXml(wb, xmlClsIdOrCustomToken, originator);
                            setCustomProp = true;
                            UpdateVisuals(false);
                        }
                    }

                    // Inspection is skipped when the user cancelled the menu, so the send stays
                    // cancelled without further prompts.
                    if (!e.Cancel && (originator == Originator.Agent || !IsTopAttribute(xmlClsIdOrCustomToken)))
                    {
                        string attribute = InspectDocument(wb, xmlClsIdOrCustomToken, originator);
                        if (attribute != string.Empty)
                        {
                            // Once the agent supplies a label, the originator becomes Agent for
                            // the write below.
                            xmlClsIdOrCustomToken = attribute;
                            originator = Originator.Agent;
                            setCustomProp = false;
                            if (attribute == "__@REMOVE@__")
                            {
                                DeleteAttributeXml(wb);
                                xmlClsIdOrCustomToken = string.Empty;
                                UpdateVisuals(false);
                                if (ShowClassificationMenu(out xmlClsIdOrCustomToken) < 0)
                                    e.Cancel = true;
                                else
                                {
                                    originator = Originator.ForcedUser;
                                    SaveAttributeXml(wb, xmlClsIdOrCustomToken, originator);
                                    setCustomProp = true;
                                    UpdateVisuals(false);
                                }
                            }
                            else
                            {
                                SaveAttributeXml(wb, xmlClsIdOrCustomToken, originator);
                                UpdateVisuals(false);
                            }
                        }
                    }
                }
                else
                {
                    string attribute = string.Empty;
                    if (originator == Originator.Agent || !IsTopAttribute(xmlClsIdOrCustomToken))
                    {
                        attribute = InspectDocument(wb, xmlClsIdOrCustomToken, originator);
                    }
                    if (attribute != string.Empty)
                    {
                        xmlClsIdOrCustomToken = attribute;
                        originator = Originator.Agent;
                        if (attribute == "__@REMOVE@__")
                        {
                            DeleteAttributeXml(wb);
                            xmlClsIdOrCustomToken = string.Empty;
                        }
                        else
                            SaveAttributeXml(wb, xmlClsIdOrCustomToken, originator);

                        UpdateVisuals(false);
                    }
                }
            }
            catch (System.Exception Exc)
            {
                WriteLog(LogLevel.EXCEPTION, "ProcessBeforePostSend: " + Exc.Message);
            }
            finally
            {
                // Runs even after an exception. It reports only a label picked from the menu that
                // the agent did not replace.
                if ((mSettingsRaw.forceUser.eventReport) && setCustomProp)
                    SendUserClassificationEvent(wb, string.Empty, string.Empty, mSettingsRaw.customPropName, xmlClsIdOrCustomToken, string.Empty, false);

                // Released last because the event above still uses the workbook.
                if (wb != null)
                    Marshal.ReleaseComObject(wb);
            }
        }

    }
}

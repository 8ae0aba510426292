/*
 * Adds classification checks to PowerPoint's close path and to six built-in export and send
 * commands, and also holds the add-in's registry check, disposal and designer wiring.
 * InitializeComponent hooks the application events and repurposes the built-in ribbon commands by
 * IdMso. Each command handler funnels into ProcessBeforePostSend, which can set e.Cancel to stop
 * the built-in action. PresentationBeforeClose and the INTEGRATION_TYPE.ELVEDOR branch of
 * ProcessBeforePostSend share one pattern: read the integration type and classification status,
 * read the stored label with GetAttributeXmlEx, then prompt, inspect, rewrite or delete the label,
 * and report a user's choice when configured. Each handler raises a flag (mOnClosing or
 * mOnProcessingBackstageEvent) while it runs and clears it in a finally block.
 */
using AddinExpress.MSO;
using AddinExpress.PP;
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Windows.Forms;

namespace CalroZa
{
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Opens the add-in's per-user PowerPoint AddIns key for writing and deletes LoadBehavior
        /// whenever it holds any value other than 3; a value of 3 is left in place. A missing key
        /// or a missing value is only logged. Any exception is logged and swallowed, including
        /// int.Parse failing on a non-numeric value or the key lacking write access, and the
        /// finally block closes the key on every path.
        /// </summary>
        private void CheckRegistry()
        {
            Microsoft.Win32.RegistryKey rk = null;
            string addinSubkey = @"Software\Microsoft\Office\PowerPoint\AddIns\" + this.GetProgID();
            string loadBehaviorName = "LoadBehavior";

            try
            {
                // Writable access is needed for DeleteValue below. OpenSubKey returns null when
                // the key does not exist, and the else branch logs that case.
                rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(addinSubkey, true);
                if (rk != null)
                {
                    object loadBehavior = rk.GetValue(loadBehaviorName);
                    if (loadBehavior != null)
                    {
                        WriteLog(LogLevel.INFO, "CheckRegistry: '" + loadBehaviorName + "' is " + loadBehavior.ToString());
                        // Going through ToString lets both DWORD and string values parse. For
                        // example, a stored 2 is deleted and a stored 3 is kept.
                        if (int.Parse(loadBehavior.ToString()) != 3)
                        {
                            rk.DeleteValue(loadBehaviorName);
                        }
                    }
                    else
                    {
                        WriteLog(LogLevel.DEBUG, "CheckRegistry: '" + loadBehaviorName + "' is absent");
                    }
                }
                else
                {
                    WriteLog(LogLevel.DEBUG, "CheckRegistry: " + addinSubkey + " is absent");
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "CheckRegistry: " + e.Message);
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
        }

        // ================================ Ribbon events handling ================================
        private void adxRibbonCommand_FileSaveAsPdfOrXps_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            // Each of the six backstage command handlers below only logs and forwards e to
            // ProcessBeforePostSend, so a cancel decided there suppresses the matching built-in
            // command.
            WriteLog(LogLevel.DEBUG, "FileSaveAsPdfOrXps_OnAction");
            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FileSendAsAttachment_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileSendAsAttachment_OnAction");
            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FileEmailAsPdfEmailAttachment_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileEmailAsPdfEmailAttachment_OnAction");
            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FileEmailAsXpsEmailAttachment_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileEmailAsXpsEmailAttachment_OnAction");
            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FileInternetFax_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileInternetFax_OnAction");
            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FilePublishSlides_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FilePublishSlides_OnAction");
            ProcessBeforePostSend(e);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // An empty active-window string is posted before teardown. Any exception from the
                // post is discarded so it cannot stop disposal of the HTTP client and the
                // components.
                PostActiveWindowInfo("");
            }
            catch (Exception) { }

            // The client is disposed whatever the disposing flag is, unlike components below.
            mHttpClient.Dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Add-in Express automatic code

        /// <summary>
        /// Designer setup that creates the ribbon tab, group, dynamic menu, image lists, task pane
        /// manager and six ribbon commands, all added to components so that Dispose releases them,
        /// and then attaches the handlers. IdMso TabHome places the Classification group on the
        /// built-in Home tab, before GroupClipboard. Because the menu is Dynamic, its items come
        /// from adxRibbonMenu1_OnCreate. Each ADXRibbonCommand binds to a built-in control by
        /// IdMso, so its OnAction reaches this module with a cancel argument. The task pane item
        /// hosts CalroZa.Pane on the right, and hiding and minimizing it are disallowed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxPowerPointAppEvents1 = new AddinExpress.MSO.ADXPowerPointAppEvents(this.components);
            this.adxRibbonTab1 = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup1 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonMenu1 = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.imageList32 = new System.Windows.Forms.ImageList(this.components);
            this.imageList16 = new System.Windows.Forms.ImageList(this.components);
            this.adxPowerPointTaskPanesManager1 = new AddinExpress.PP.ADXPowerPointTaskPanesManager(this.components);
            this.adxPowerPointTaskPanesCollectionItem1 = new AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem(this.components);
            this.adxRibbonCommand_FileSaveAsPdfOrXps = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileSendAsAttachment = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileInternetFax = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FilePublishSlides = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            // 
            // adxPowerPointAppEvents1
            // 
            this.adxPowerPointAppEvents1.PresentationOpen += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents1_PresentationOpen);
            this.adxPowerPointAppEvents1.NewPresentation += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents1_NewPresentation);
            this.adxPowerPointAppEvents1.WindowActivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxPowerPointAppEvents1_WindowActivate);
            this.adxPowerPointAppEvents1.WindowDeactivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxPowerPointAppEvents1_WindowDeactivate);
            this.adxPowerPointAppEvents1.PresentationPrint += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents1_PresentationPrint);
            this.adxPowerPointAppEvents1.PresentationBeforeSave += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxPowerPointAppEvents1_PresentationBeforeSave);
            this.adxPowerPointAppEvents1.PresentationBeforeClose += new AddinExpress.MSO.ADXPowerPointPresentationBeforeClose_EventHandler(this.adxPowerPointAppEvents1_PresentationBeforeClose);
            this.adxPowerPointAppEvents1.CommandBarsUpdate += new EventHandler(adxPowerPointAppEvents1_CommandBarsUpdate);
            // 
            // adxRibbonTab1
            // 
            this.adxRibbonTab1.Caption = "adxRibbonTab1";
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroup1);
            this.adxRibbonTab1.Id = "adxRibbonTab_ca623cf5988544de8edfd1b7fbeaa2dc";
            this.adxRibbonTab1.IdMso = "TabHome";
            this.adxRibbonTab1.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            // 
            // adxRibbonGroup1
            // 
            this.adxRibbonGroup1.Caption = "Classification";
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonMenu1);
            this.adxRibbonGroup1.Id = "adxRibbonGroup_95329d5d1a0b46e49a42647fc44d82eb";
            this.adxRibbonGroup1.ImageTransparentColor = Color.Transparent;
            this.adxRibbonGroup1.InsertBeforeIdMso = "GroupClipboard";
            this.adxRibbonGroup1.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            this.adxRibbonGroup1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroup1_PropertyChanging);
            // 
            // adxRibbonMenu1
            // 
            this.adxRibbonMenu1.Caption = "Unclassified";
            this.adxRibbonMenu1.Dynamic = true;
            this.adxRibbonMenu1.Id = "adxRibbonMenu_7e519676e1c844d8afa0304f83df129c";
            this.adxRibbonMenu1.Image = 0;
            this.adxRibbonMenu1.ImageList = this.imageList32;
            this.adxRibbonMenu1.ImageTransparentColor = Color.Transparent;
            this.adxRibbonMenu1.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            this.adxRibbonMenu1.ScreenTip = "Classify current presentation";
            this.adxRibbonMenu1.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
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
            // adxPowerPointTaskPanesManager1
            // 
            this.adxPowerPointTaskPanesManager1.Items.Add(this.adxPowerPointTaskPanesCollectionItem1);
            this.adxPowerPointTaskPanesManager1.ADXError += new AddinExpress.PP.ADXErrorEventHandler(this.adxPowerPointTaskPanesManager1_ADXError);
            this.adxPowerPointTaskPanesManager1.SetOwner(this);
            // 
            // adxPowerPointTaskPanesCollectionItem1
            // 
            this.adxPowerPointTaskPanesCollectionItem1.IsHiddenStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem1.IsMinimizedStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem1.Position = AddinExpress.PP.ADXPowerPointTaskPanePosition.Right;
            this.adxPowerPointTaskPanesCollectionItem1.Splitter = AddinExpress.PP.ADXPowerPointSplitter.Standard;
            this.adxPowerPointTaskPanesCollectionItem1.TaskPaneClassName = "CalroZa.Pane";
            // 
            // adxRibbonCommand_FileSaveAsPdfOrXps
            // 
            this.adxRibbonCommand_FileSaveAsPdfOrXps.Id = "adxRibbonCommand_8672f9aaa946448d96596d3cf6f4812d";
            this.adxRibbonCommand_FileSaveAsPdfOrXps.IdMso = "FileSaveAsPdfOrXps";
            this.adxRibbonCommand_FileSaveAsPdfOrXps.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            this.adxRibbonCommand_FileSaveAsPdfOrXps.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileSaveAsPdfOrXps_OnAction);
            // 
            // adxRibbonCommand_FileSendAsAttachment
            // 
            this.adxRibbonCommand_FileSendAsAttachment.Id = "adxRibbonCommand_34c81a0a992646d0b8c42fa34ce7fb6d";
            this.adxRibbonCommand_FileSendAsAttachment.IdMso = "FileSendAsAttachment";
            this.adxRibbonCommand_FileSendAsAttachment.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            this.adxRibbonCommand_FileSendAsAttachment.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileSendAsAttachment_OnAction);
            // 
            // adxRibbonCommand_FileEmailAsPdfEmailAttachment
            // 
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment.Id = "adxRibbonCommand_3c99bb9e157e4522b620468f34869f99";
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment.IdMso = "FileEmailAsPdfEmailAttachment";
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileEmailAsPdfEmailAttachment_OnAction);
            // 
            // adxRibbonCommand_FileEmailAsXpsEmailAttachment
            // 
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment.Id = "adxRibbonCommand_0f9635519fc44e0ea50ea2d12dd6816e";
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment.IdMso = "FileEmailAsXpsEmailAttachment";
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileEmailAsXpsEmailAttachment_OnAction);
            // 
            // adxRibbonCommand_FileInternetFax
            // 
            this.adxRibbonCommand_FileInternetFax.Id = "adxRibbonCommand_d56b9673bb624e5fb21a4e6801eb53a0";
            this.adxRibbonCommand_FileInternetFax.IdMso = "FileInternetFax";
            this.adxRibbonCommand_FileInternetFax.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            this.adxRibbonCommand_FileInternetFax.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileInternetFax_OnAction);
            // 
            // adxRibbonCommand_FilePublishSlides
            // 
            this.adxRibbonCommand_FilePublishSlides.Id = "adxRibbonCommand_0f6344a899be4ae4b0cd4e1a62e948a8";
            this.adxRibbonCommand_FilePublishSlides.IdMso = "FilePublishSlides";
            this.adxRibbonCommand_FilePublishSlides.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation;
            this.adxRibbonCommand_FilePublishSlides.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FilePublishSlides_OnAction);
            // 
            // AddinModule
            // 
            this.AddinName = "ELVEDOR Classifier";
            this.Description = "ELVEDOR Office Classifier";
            this.RegisterForAllUsers = true;
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint;
            this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
            this.AddinFinalize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinFinalize);
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.AddinModule_OnError);
            this.OnRibbonBeforeCreate += new AddinExpress.MSO.ADXRibbonBeforeCreate_EventHandler(this.AddinModule_OnRibbonBeforeCreate);
            this.OnSendMessage += new AddinExpress.MSO.ADXSendMessage_EventHandler(this.AddinModule_OnSendMessage);

        }
        #endregion

        /// <summary>
        /// Runs before PowerPoint closes a presentation. Setting e.Cancel keeps the presentation
        /// open. The finally block drops it from the tracking lists only when the close goes ahead,
        /// and it reports a classification chosen during the prompts when forceUser.eventReport is
        /// on.
        /// </summary>
        private void adxPowerPointAppEvents1_PresentationBeforeClose(object sender, ADXPowerPointPresentationBeforeCloseEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "PresentationBeforeClose");

            Microsoft.Office.Interop.PowerPoint.Presentation presentation = e.Presentation as Microsoft.Office.Interop.PowerPoint.Presentation;
            if (presentation == null)
            {
                // This return happens before the try, so the finally cleanup and the closing log
                // line are both skipped for a non-PowerPoint object.
                return;
            }

            INTEGRATION_TYPE intType;
            CLASSIFICATION_STATUS classStatus;
            // Both settings are read under one lock, so the branches below see an integration type
            // and a status taken together.
            lock (mSettingsLock)
            {
                intType = mIntegration;
                classStatus = mClassificationStatus;
            }
            // These are declared outside the try so that the finally block can report the last
            // chosen classification even after an early return or an exception.
            bool needReport = false;
            string classificationByUser = string.Empty;
            string classification = string.Empty;

            try
            {
                // Only the ELVEDOR integration handles close. The no-interaction and ad-hoc-only
                // modes never prompt here. Returns inside this try still pass through the finally
                // block, so the presentation is also dropped from the tracking lists on these
                // early exits.
                if (classStatus == CLASSIFICATION_STATUS.NO_USER_INTERACTION || intType != INTEGRATION_TYPE.ELVEDOR
                    || classStatus == CLASSIFICATION_STATUS.ADHOC_ONLY)
                {
                    return;
                }

                string fullName = presentation.FullName;
                // The supported format is judged only by the lower-cased extension. A FullName
                // without an extension gives an empty ext.
                string ext = System.IO.Path.GetExtension(fullName).ToLower();
                bool supported = IsSupportedFormat(ext);

                // A saved presentation in an unsupported format closes with no prompt or
                // inspection.
                if ((presentation.Saved == Microsoft.Office.Core.MsoTriState.msoTrue) && !supported)
                {
                    return;
                }

                // Also lets a saved presentation with an empty extension close unchecked, whatever
                // IsSupportedFormat returns for an empty string.
                if (ext == string.Empty && presentation.Saved == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    return;
                }

                // Stays true through every prompt and Save call below. The finally block clears it
                // on every exit path after this point.
                mOnClosing = true;
                bool classified = false;
                Originator origin = Originator.Adhoc;

                bool tempFile;
                string uriStr, api, user;
                // Only classification and tempFile are used here. A non-empty label counts as
                // classified only for a supported format, and tempFile marks the label as
                // agent-set, which later makes InspectDocument run even for a top-level label.
                GetAttributeXmlEx(presentation, out classificationByUser, out classification, out tempFile, out uriStr, out api, out user);

                if (classification.Length > 0 && supported)
                {
                    classified = true;
                    if (tempFile)
                    {
                        origin = Originator.Agent;
                    }
                }

                // Called before the first dialog that reads mLangStrings.
                DefineLanguage();
                // FORCEUSER: an unsaved presentation gets a Yes/No/Cancel save prompt, and on Yes
                // an unclassified one must be classified before saving. A saved but unclassified
                // presentation is prompted only when a save attempt is recorded.
                if (classStatus == CLASSIFICATION_STATUS.FORCEUSER)
                {
                    if (presentation.Saved == Microsoft.Office.Core.MsoTriState.msoFalse)
                    {
                        if (!supported)
                        {
                            return;
                        }
                        DialogResult res = MessageBox.Show(
                            mLangStrings.GetSavePrompt() + fullName + "?",
                            "Microsoft PowerPoint", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        if (res == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                        }
                        else if (res == DialogResult.No)
                        {
                            // Marking the presentation saved discards its changes, so PowerPoint
                            // closes it without asking again.
                            presentation.Saved = Microsoft.Office.Core.MsoTriState.msoTrue;
                        }
                        else
                        {
                            if (!classified)
                            {
                                // A negative return from the menu cancels the close, and nothing
                                // is written.
                                if (ShowClassificationMenu(out classification) < 0)
                                {
                                    e.Cancel = true;
                                    return;
                                }
                                // Written as ForcedUser, and needReport makes the finally block
                                // report this choice.
                                SaveAttributeXml(presentation, classification, Originator.ForcedUser, false);
                                needReport = true;

                                UpdateVisuals();
                            }

                            // A failed save keeps the presentation open.
                            if (!SaveFile(presentation))
                            {
                                e.Cancel = true;
                            }
                        }
                    }
                    else if (!classified)
                    {
                        // Save method is invoked by the user
                        if (AttemptedToSave(presentation))
                        {
                            // Cancelling the menu keeps the presentation open. Otherwise the label
                            // is written and needReport is set.
                            if (ShowClassificationMenu(out classification) < 0)
                            {
                                e.Cancel = true;
                            }
                            else
                            {
                                SaveAttributeXml(presentation, classification, Originator.ForcedUser, false);
                                needReport = true;

                                // A Final presentation is not saved again here.
                                if (!presentation.Final)
                                {
                                    presentation.Save();
                                }
                            }
                        }
                    }
                }
                else if (classStatus == CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT)
                {
                    // FORCEUSER_AND_AGENT follows the FORCEUSER flow and adds an inspection. After
                    // any user choice, InspectDocument runs when the label is agent-set or not top
                    // level, and its result can replace or remove the label before saving.
                    if (presentation.Saved == Microsoft.Office.Core.MsoTriState.msoFalse)
                    {
                        if (!supported)
                        {
                            return;
                        }
                        DialogResult res = MessageBox.Show(
                            mLangStrings.GetSavePrompt() + fullName + "?",
                            "Microsoft PowerPoint", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        if (res == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                        }
                        else if (res == DialogResult.No)
                        {
                            presentation.Saved = Microsoft.Office.Core.MsoTriState.msoTrue;
                        }
                        else
                        {
                            if (!classified)
                            {
                                if (ShowClassificationMenu(out classification) < 0)
                                {
                                    e.Cancel = true;
                                    return;
                                }
                                // origin switches to ForcedUser, so the inspection below treats
                                // this fresh choice as the user's rather than as an agent label
                                // read from the file.
                                origin = Originator.ForcedUser;
                                SaveAttributeXml(presentation, classification, origin, false);
                                needReport = true;

                                UpdateVisuals();
                            }

                            // Inspection runs for any agent-set label and for any label below top
                            // level. A top-level label chosen by the user is saved without
                            // inspection.
                            if ((origin == Originator.Agent) || !IsTopAttribute(classification))
                            {
                                // Going by the branches below, an empty result keeps the label,
                                // __@REMOVE@__ deletes it, and any other string is written as a
                                // new agent label.
                                string updComm = InspectDocument(presentation, classification, origin);

                                if (updComm != string.Empty)
                                {
                                    // An inspection result overrides the user's choice, so nothing
                                    // is reported unless the user picks again after a removal.
                                    needReport = false;
                                    if (updComm == "__@REMOVE@__")
                                    {
                                        DeleteAttributeXml(presentation, false);
                                        UpdateVisuals();

                                        // After a removal the user must choose again. Cancelling
                                        // keeps the presentation open with its label deleted and
                                        // returns before saving.
                                        if (ShowClassificationMenu(out classification) < 0)
                                        {
                                            e.Cancel = true;
                                            return;
                                        }
                                        SaveAttributeXml(presentation, classification, Originator.ForcedUser, false);
                                        needReport = true;
                                    }
                                    else
                                    {
                                        // An agent-written label is not reported as a user event.
                                        SaveAttributeXml(presentation, updComm, Originator.Agent, false);
                                    }
                                }
                            }
                            if (!SaveFile(presentation))
                            {
                                e.Cancel = true;
                            }
                        }
                    }
                    else if (!classified)
                    {
                        // Saved and unclassified: only a recorded save attempt triggers the menu.
                        // Cancelling it keeps the presentation open, and a choice is written,
                        // inspected and then saved unless the presentation is Final.
                        if (AttemptedToSave(presentation))
                        {
                            if (ShowClassificationMenu(out classification) < 0)
                            {
                                e.Cancel = true;
                                return;
                            }
                            SaveAttributeXml(presentation, classification, Originator.ForcedUser, false);
                            needReport = true;

                            UpdateVisuals();

                            if (!IsTopAttribute(classification))
                            {
                                string updComm = InspectDocument(presentation, classification, Originator.ForcedUser);

                                if (updComm != string.Empty)
                                {
                                    SaveAttributeXml(presentation, updComm, Originator.Agent, false);
                                    needReport = false;
                                    UpdateVisuals();
                                }
                            }
                            if (!presentation.Final)
                            {
                                presentation.Save();
                            }
                        }
                    }
                    else if (AttemptedToSave(presentation) && ((origin == Originator.Agent) || !IsTopAttribute(classification)))
                    {
                        // Saved and already classified: a recorded save attempt re-inspects an
                        // agent-set or non-top label before the close completes.
                        string updComm = InspectDocument(presentation, classification, origin);
                        if (updComm != string.Empty)
                        {
                            if (updComm == "__@REMOVE@__")
                            {
                                DeleteAttributeXml(presentation, false);
                                UpdateVisuals();

                                if (ShowClassificationMenu(out classification) < 0)
                                {
                                    e.Cancel = true;
                                    // If the user declines to reclassify a Final presentation,
                                    // Final is cleared and Saved is set false, so the still-open
                                    // presentation is editable and marked as changed.
                                    if (presentation.Final)
                                    {
                                        presentation.Final = false;
                                        presentation.Saved = Microsoft.Office.Core.MsoTriState.msoFalse;
                                    }
                                }
                                else
                                {
                                    SaveAttributeXml(presentation, classification, Originator.ForcedUser, false);
                                    needReport = true;
                                    if (!presentation.Final)
                                    {
                                        presentation.Save();
                                    }
                                }
                            }
                            else
                            {
                                SaveAttributeXml(presentation, updComm, Originator.Agent, false);
                                if (!presentation.Final)
                                {
                                    presentation.Save();
                                }
                            }
                        }
                    }
                }
                else //( (classStatus == CLASSIFICATION_STATUS.AGENT)
                {
                    // The remaining status never shows the classification menu. It saves on
                    // request and lets the inspection rewrite or delete the label.
                    if (presentation.Saved == Microsoft.Office.Core.MsoTriState.msoFalse)
                    {
                        if (!supported)
                        {
                            return;
                        }
                        DialogResult res = MessageBox.Show(
                            mLangStrings.GetSavePrompt() + fullName + "?",
                            "Microsoft PowerPoint", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        if (res == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                        }
                        else if (res == DialogResult.No)
                        {
                            presentation.Saved = Microsoft.Office.Core.MsoTriState.msoTrue;
                        }
                        else // DialogResult.Yes
                        {
                            // The file is saved before the inspection here, and a changed label
                            // leads to a second Save. If the first save fails, the close is
                            // cancelled.
                            if (!SaveFile(presentation))
                            {
                                e.Cancel = true;
                                return;
                            }

                            string updComm = string.Empty;
                            // A top-level label that was not set by the agent skips the
                            // inspection, so updComm stays empty and the label is left as it is.
                            if ((origin == Originator.Agent) || !IsTopAttribute(classification))
                            {
                                updComm = InspectDocument(presentation, classification, origin);
                            }

                            if (updComm != string.Empty)
                            {
                                if (updComm == "__@REMOVE@__")
                                {
                                    DeleteAttributeXml(presentation, false);
                                }
                                else
                                {
                                    SaveAttributeXml(presentation, updComm, Originator.Agent, false);
                                }

                                UpdateVisuals();
                                presentation.Save();
                            }
                        }
                    }
                    else if (AttemptedToSave(presentation))
                    {
                        // Same rule as the unsaved branch, applied only when a save attempt is
                        // recorded. A Final presentation keeps the changed label in memory without
                        // a Save.
                        string updComm = string.Empty;
                        if ((origin == Originator.Agent) || !IsTopAttribute(classification))
                        {
                            updComm = InspectDocument(presentation, classification, origin);
                        }

                        if (updComm != string.Empty)
                        {
                            if (updComm == "__@REMOVE@__")
                            {
                                DeleteAttributeXml(presentation, false);
                            }
                            else
                            {
                                SaveAttributeXml(presentation, updComm, Originator.Agent, false);
                            }

                            UpdateVisuals();
                            if (!presentation.Final)
                            {
                                presentation.Save();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "PresentationBeforeClose: " + ex.Message);
            }
            finally
            {
                // A cancelled close leaves the presentation registered, so it is still tracked
                // while it stays open.
                if (!e.Cancel)
                {
                    RemoveDocumentFromList(presentation);
                    UnregisterFromClassifiedDocs(presentation);
                }
                // needReport is true only when the final label came from a ForcedUser write. An
                // inspection result clears it, and a later user pick after a removal sets it
                // again.
                if (mSettingsRaw.forceUser.eventReport && needReport)
                {
                    SendUserClassificationEvent(presentation, string.Empty, string.Empty,
                                                    mSettingsRaw.customPropName, classification, string.Empty, false);
                }
                mOnClosing = false;
            }

            WriteLog(LogLevel.DEBUG, "PresentationBeforeClose: done");
        }

        /// <summary>
        /// Shared gate for the backstage export and send commands. Setting e.Cancel stops the
        /// built-in command from running. NORDATO integration delegates the check to
        /// CheckNordatoFeatures. ELVEDOR integration follows the same mode rules as closing, but it
        /// never saves the file.
        /// </summary>
        private void ProcessBeforePostSend(ADXCancelEventArgs e)
        {
            // With the plugin off, every built-in command proceeds unchecked.
            if (mPluginState == PLUGIN_STATUS.OFF)
            {
                return;
            }

            WriteLog(LogLevel.DEBUG, "ProcessBeforePostSend");
            Microsoft.Office.Interop.PowerPoint.Presentation pres = null;

            if (mIntegration == INTEGRATION_TYPE.NORDATO)
            {
                // The NORDATO check runs only when at least one restriction applies. With overriding
                // allowed and no justification or correction required, the command proceeds.
                if (!mAllowOverrideClassification || mForceUserToJustify || mForceCorrectClassification)
                {
                    try
                    {
                        pres = PowerPointApp.ActivePresentation;
                        // The checker's return value becomes the cancel flag, and true stops the
                        // command. An exception leaves e.Cancel untouched, so the command
                        // proceeds.
                        e.Cancel = CheckNordatoFeatures(pres);
                    }
                    catch (Exception ex)
                    {
                        WriteLog(LogLevel.EXCEPTION, "ProcessBeforePostSend: " + ex.Message);
                    }
                    finally
                    {
                        if (pres != null)
                        {
                            // The active presentation's COM reference is released on every path
                            // once it was obtained.
                            Marshal.ReleaseComObject(pres);
                        }
                    }
                }
            }
            else if (mIntegration == INTEGRATION_TYPE.ELVEDOR)
            {
                bool needReport = false;
                string classificationByUser = string.Empty;
                string classification = string.Empty;
                // Stays set while prompts and attribute writes run. The finally block clears it,
                // including after the early return below.
                mOnProcessingBackstageEvent = true;

                try
                {
                    pres = PowerPointApp.ActivePresentation;

                    string ext = System.IO.Path.GetExtension(pres.FullName).ToLower();
                    CLASSIFICATION_STATUS classStatus = mClassificationStatus;
                    bool saveAttempted = AttemptedToSave(pres);
                    // The command proceeds unchecked when on-save inspection is off, when the
                    // status allows no prompting, when the format is unsupported, or when the
                    // presentation is saved and no save attempt is recorded. For example, a saved
                    // presentation with no recorded attempt is sent as it is.
                    if (!mOnSaveInspectionEnabled || classStatus == CLASSIFICATION_STATUS.NO_USER_INTERACTION || classStatus == CLASSIFICATION_STATUS.ADHOC_ONLY
                        || !IsSupportedFormat(ext) || pres.Saved == Microsoft.Office.Core.MsoTriState.msoTrue && !saveAttempted)
                    {
                        return;
                    }

                    bool classified = false;
                    Originator origin = Originator.Adhoc;

                    bool tempFile;
                    string uriStr, api, user;
                    GetAttributeXmlEx(pres, out classificationByUser, out classification, out tempFile, out uriStr, out api, out user);

                    // Unsupported formats have already returned above, so any non-empty label
                    // counts as classified here.
                    if (classification.Length > 0)
                    {
                        classified = true;
                        if (tempFile)
                        {
                            origin = Originator.Agent;
                        }
                    }

                    DefineLanguage();
                    // FORCEUSER only requires a label before the command runs. Cancelling the menu
                    // cancels the command, and nothing is saved to disk.
                    if (classStatus == CLASSIFICATION_STATUS.FORCEUSER)
                    {
                        if (!classified)
                        {
                            if (ShowClassificationMenu(out classification) < 0)
                            {
                                e.Cancel = true;
                            }
                            else
                            {
                                SaveAttributeXml(pres, classification, Originator.ForcedUser, false);
                                needReport = true;

                                UpdateVisuals();
                            }
                        }
                    }
                    else if (classStatus == CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT)
                    {
                        if (!classified)
                        {
                            if (ShowClassificationMenu(out classification) < 0)
                            {
                                e.Cancel = true;
                                return;
                            }
                            else
                            {
                                SaveAttributeXml(pres, classification, Originator.ForcedUser, false);
                                needReport = true;

                                UpdateVisuals();
                            }
                        }
                        // Same inspection rule as on close: agent-set labels, or any label below
                        // top level.
                        if ((origin == Originator.Agent) || !IsTopAttribute(classification))
                        {
                            string updComm = InspectDocument(pres, classification, origin);

                            if (updComm != string.Empty)
                            {
                                needReport = false;
                                if (updComm == "__@REMOVE@__")
                                {
                                    DeleteAttributeXml(pres, false);
                                    UpdateVisuals();

                                    if (ShowClassificationMenu(out classification) < 0)
                                    {
                                        // Cancelling after a removal stops the command and leaves
                                        // the presentation without a label.
                                        e.Cancel = true;
                                    }
                                    else
                                    {
                                        SaveAttributeXml(pres, classification, Originator.ForcedUser, false);
                                        needReport = true;
                                        UpdateVisuals();
                                    }
                                }
                                else
                                {
                                    SaveAttributeXml(pres, updComm, Originator.Agent, false);
                                    UpdateVisuals();
                                }
                            }
                        }
                    }
                    else //( (classStatus == CLASSIFICATION_STATUS.AGENT)
                    {
                        // The remaining status only applies the inspection result and never
                        // prompts the user.
                        if ((origin == Originator.Agent) || !IsTopAttribute(classification))
                        {
                            string updComm = InspectDocument(pres, classification, origin);

                            if (updComm != string.Empty)
                            {
                                if (updComm == "__@REMOVE@__")
                                {
                                    DeleteAttributeXml(pres, false);
                                }
                                else
                                {
                                    SaveAttributeXml(pres, updComm, Originator.Agent, false);
                                }

                                UpdateVisuals();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, "ProcessBeforePostSend: " + ex.Message);
                }
                finally
                {
                    // If ActivePresentation threw, needReport is still false, so no report is sent
                    // with a null pres.
                    if (mSettingsRaw.forceUser.eventReport && needReport)
                    {
                        SendUserClassificationEvent(pres, string.Empty, string.Empty,
                                                    mSettingsRaw.customPropName, classification, string.Empty, false);
                    }
                    if (pres != null)
                    {
                        Marshal.ReleaseComObject(pres);
                    }
                    mOnProcessingBackstageEvent = false;
                }
            }
        }
    }
}

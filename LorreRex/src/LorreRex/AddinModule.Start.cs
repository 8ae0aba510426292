using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using AddinExpress.MSO;
using AddinExpress.WD;
using Microsoft.Office.Interop.Word;

namespace LorreRex
{
    /// <summary>
    ///   Add-in Express Add-in Module: its start, the state the other parts share, and the label
    ///   storage in the document (custom XML part, content controls, watermark names).
    /// </summary>
    [Guid("6C3E2A41-93D5-4B7E-A0F2-5D1B8C7E4F19"), ProgId("LorreRex.AddinModule")]
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// The timers are Windows Forms timers, so their ticks run on the thread that created the
        /// module.
        /// </summary>
        public AddinModule()
        {
            // This must run before any form is created for the visual styles to apply.
            System.Windows.Forms.Application.EnableVisualStyles();
            InitializeComponent();
            mDocumentOpenMislabeledTimer.Tick += new EventHandler(DocumentOpenMislabeledTimer_Tick);
            mScreenWatermarkTimer.Tick += new EventHandler(ScreenWatermarkTimer_Tick);
        }

        #region Constants
        // Placeholders of the header, footer, watermark and pane texts in the settings XML.
        internal const string CLASSIFICATION_LABEL = "%CLASSIFICATION_LABEL%";
        private const string USER_NAME = "%USER_NAME%";
        private const string DOMAIN_OR_COMPUTER = "%DOMAIN_OR_COMPUTER%";
        private const string COMPUTER_NAME = "%COMPUTER_NAME%";
        private const string TIMESTAMP = "%TIMESTAMP%";

        // Seconds to wait for the agent's second signal when its first one names no timeout.
        private const int DefaultMaxWaitingTime = 60;

        // Messages posted to the module through SendMessage (above WM_USER).
        private const int WM_ApplySettings = 0x0400 + 100;
        private const int WM_SaveAsEvent = 0x0400 + 101;
        private const int WM_ShowMislabeledPopupOnDocumentOpen = 0x0400 + 102;

        // Custom properties written beside the label, each only when its ShouldBe flag is set.
        private const string ClassifiedBy = "ClassifiedBy";
        private const string ClassificationHost = "ClassificationHost";
        private const string ClassificationDate = "ClassificationDate";
        private const string ClassificationGUID = "ClassificationGUID";
        private const bool ClassifiedByShouldBe = true;
        private const bool ClassificationHostShouldBe = true;
        private const bool ClassificationDateShouldBe = true;
        private const bool ClassificationGUIDShouldBe = true;
        #endregion

        #region Fields
        /// <summary>
        /// mSettingsLock guards the copy of mIntegration, and mClassifiedDocsLock guards
        /// mClassifiedDocs.
        /// </summary>
        private readonly object mSettingsLock = new object();
        private readonly object mLogFileLocker = new object();
        private readonly object mClassifiedDocsLock = new object();
        private readonly object mSavedDocsLock = new object();

        private ClassificationConfig mClassificationCfg = new ClassificationConfig();
        private SettingsRaw mSettingsRaw = new SettingsRaw();
        private PaneSettings mPaneSettings = new PaneSettings();

        private readonly List<string> mMenuItems = new List<string>();
        private readonly List<string> mMenuItemsDependent = new List<string>();
        /// <summary>
        /// Each entry owns one added reference on the document's IUnknown until
        /// UnregisterFromClassifiedDocs releases it.
        /// </summary>
        private readonly List<ClassifiedDocumentInfo> mClassifiedDocs = new List<ClassifiedDocumentInfo>();
        private readonly List<ClassifiedDocumentInfoNordato> mClassifiedDocsNordato = new List<ClassifiedDocumentInfoNordato>();
        private readonly List<IntPtr> mSavedDocs = new List<IntPtr>();

        private INTEGRATION_TYPE mIntegration;   // UNDEFINED: the designer's wiring is in place
        private CLASSIFICATION_STATUS mClassificationStatus = CLASSIFICATION_STATUS.OFF;
        private PLUGIN_STATUS mPluginState = PLUGIN_STATUS.ON;
        private LogLevel mLogLevel = LogLevel.EXCEPTION | LogLevel.INFO;
        private readonly Languages mLangStrings = new Languages();

        private bool mAdhoc;
        private bool mAllowOverrideClassification;
        private uint mAllowOverrideClassificationOpt;
        private bool mForceUserToJustify;
        private uint mForceUserToJustifyOpt;
        private bool mOwnerOnly;
        private bool mForceCorrectClassification;
        private bool mOnSaveInspectionEnabled = true;
        private bool mOnSaving;
        private bool mOnClosing;
        private bool mOnProcessingAfterSaveAsEvent;
        private bool mShuttingDown;
        private bool mScreenWatermarkTimerShouldRun;
        private uint mServerPort;
        private int mScanningBarDelay = 3;
        private long mTimeStampConfigFile;
        private readonly int mSessionId = Process.GetCurrentProcess().SessionId;

        // Save As state, recorded before the save and compared after it (ProcessAfterSaveAsEvent).
        private IntPtr mDocPtrBeforeSaveAs = IntPtr.Zero;
        /// <summary>
        /// -1 means no format has been recorded.
        /// </summary>
        private int mSaveFormatBeforeSaveAs = -1;
        private string mFullDocNameBeforeSaveAs = string.Empty;
        private bool mSavedStateBeforeSaveAs;

        // The document found mislabelled on open, shown by the timer's popup.
        private string mDocumentOpenName = string.Empty;
        private string mMislabelReason = string.Empty;

        // Last foreground title and last content posted by the screen-watermark check.
        private string mActiveWindowTitle = string.Empty;
        private string mLastScreenWatermarkContent = string.Empty;

        // Names and places: the add-in's folder holds the policy, the agent's requests directory,
        // the watermark signals and images, and the log.
        private string mAddinDllDirectory = Path.GetDirectoryName(typeof(AddinModule).Assembly.Location);
        private string mAddinsRootDirectory;
        private string mConfigFileName = "ClassifierWord.cfg";
        private string mRequestsDirectory;
        private string mParcelNamePrefix = "wrd_";
        private string mInspectionDirPrefix = "inspection_";
        private string mScreenWatermarkDir;
        private string mScreenWatermarkSignalName;
        private string mPrintWatermarkSignalName;
        private string mWmImageDir;
        private string mLogFileName;
        /// <summary>
        /// This name is the root element of the label's custom XML part, the Tag of its content
        /// controls and the prefix of its watermark shape names. If it changes, labels already
        /// stored in documents are no longer found or deleted.
        /// </summary>
        private string mAttributeInternal = "ELVEDORClassification";
        private string mDefaultCustomPropName = "Classification";
        internal string mDefaultMenuCaption = "Unclassified";

        // Shows the mislabel popup once the open has finished; checks the screen watermark.
        private readonly System.Windows.Forms.Timer mDocumentOpenMislabeledTimer = new System.Windows.Forms.Timer() { Interval = 500 };
        private readonly System.Windows.Forms.Timer mScreenWatermarkTimer = new System.Windows.Forms.Timer() { Interval = 1000 };

        // Tells the module (through SendMessage) that the agent rewrote the policy file.
        private FileSystemWatcher mConfigFileWatcher;
        #endregion

        internal Microsoft.Office.Interop.Word.Application WordApp
        {
            // This is null when the host is not Word.
            get { return HostApplication as Microsoft.Office.Interop.Word.Application; }
        }

        #region Module events
        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            mAddinsRootDirectory = mAddinDllDirectory;
            mRequestsDirectory = Path.Combine(mAddinsRootDirectory, "Requests");
            mScreenWatermarkDir = Path.Combine(mAddinsRootDirectory, "Watermark");
            mScreenWatermarkSignalName = Path.Combine(mScreenWatermarkDir, "ScreenWatermark.signal");
            mPrintWatermarkSignalName = Path.Combine(mScreenWatermarkDir, "PrintWatermark.signal");
            mWmImageDir = Path.Combine(mAddinsRootDirectory, "WatermarkImages");
            mLogFileName = Path.Combine(mAddinDllDirectory, "LorreRex.log");
            // mLogFileName is set just above, and WriteLog needs it, so the paths must be assigned
            // before the first log line.
            WriteLog(LogLevel.INFO, "AddinInitialize: " + AddinName);
            CheckRegistry();
            SetupServicePointManager();
        }

        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "AddinStartupComplete");
            DefineLanguage();
            // The settings are read once before the watcher exists, so the first read does not
            // wait for a change event.
            ApplySettings();
            try
            {
                // The file ApplySettings reads; its name is compared, as a watcher's filter
                // takes wildcards.
                string pathname = mAddinsRootDirectory + "\\" + mConfigFileName;
                string configName = Path.GetFileName(pathname);
                mConfigFileWatcher = new FileSystemWatcher(Path.GetDirectoryName(pathname));
                // FileSystemWatcher raises its events on thread-pool threads. SendMessage hands
                // the change to the module's own thread, where OnSendMessage runs ApplySettings.
                // One rewrite of the file can raise several Changed or Created events, so
                // ApplySettings may run more than once for it.
                FileSystemEventHandler changed = (s, args) => { if (args.Name == configName) SendMessage(WM_ApplySettings); };
                mConfigFileWatcher.Changed += changed;
                mConfigFileWatcher.Created += changed;
                // Events are enabled only after both handlers are attached.
                mConfigFileWatcher.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                // Without the watcher, a rewritten policy file does not reach ApplySettings
                // through WM_ApplySettings; the settings read just above stay in force.
                WriteLog(LogLevel.EXCEPTION, "AddinStartupComplete: " + ex.Message);
            }
        }

        private void AddinModule_OnError(object sender, ADXErrorEventArgs e)
        {
            WriteLog(LogLevel.EXCEPTION, "OnError: " + e.ADXError.Message);
            // Marking the error handled stops it from propagating further; it is only logged.
            e.Handled = true;
        }

        private void AddinModule_OnSendMessage(object sender, ADXSendMessageEventArgs e)
        {
            if (e.Message == WM_SaveAsEvent)
            {
                ProcessAfterSaveAsEvent();
            }
            else if (e.Message == WM_ShowMislabeledPopupOnDocumentOpen)
            {
                // Both fields are read when the message is delivered, not when it was posted.
                ShowMislabeledPopup(mDocumentOpenName, mMislabelReason);
            }
            else if (e.Message == WM_ApplySettings)
            {
                ApplySettings();
            }
        }

        private void AddinModule_OnRibbonBeforeCreate(object sender, string ribbonId)
        {
            WriteLog(LogLevel.DEBUG, "OnRibbonBeforeCreate: " + ribbonId);
            // The ribbon can be built before AddinStartupComplete, so the language is set here as
            // well.
            DefineLanguage();
        }

        private void adxWordTaskPanesManager1_ADXError(object sender, ADXErrorEventArgs e)
        {
            WriteLog(LogLevel.EXCEPTION, "TaskPane: " + e.ADXError.Message);
            e.Handled = true;
        }
        #endregion

        #region Screen watermark
        private void ScreenWatermarkTimer_Tick(object sender, EventArgs e)
        {
            CheckScreenWatermark();
        }

        /// <summary>
        /// Posts the label of the Word window in the foreground when the screen-watermark signal
        /// file exists and the content differs from the last one posted; the timer is stopped while
        /// it runs and started again only while it should run.
        /// </summary>
        private void CheckScreenWatermark()
        {
            // The timer is stopped for the whole pass so that a slow pass, or COM calls that pump
            // messages, cannot start a second tick inside it. The end of the method decides
            // whether it starts again.
            mScreenWatermarkTimer.Stop();
            try
            {
                Directory.CreateDirectory(mScreenWatermarkDir);
                // Without the signal file nothing is posted and the last content is kept.
                if (File.Exists(mScreenWatermarkSignalName))
                {
                    string parcelContent = string.Empty;
                    string activeWindowTitle = string.Empty;
                    try
                    {
                        activeWindowTitle = GetActiveWindowTitle();
                    }
                    catch (Exception e1)
                    {
                        WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-1: " + e1.Message);
                    }
                    // This logs only when the title changes, not once a second.
                    if (activeWindowTitle != mActiveWindowTitle)
                    {
                        mActiveWindowTitle = activeWindowTitle;
                        WriteLog(LogLevel.DEBUG, "ActiveWindowTitle: " + activeWindowTitle);
                    }
                    // With no foreground title (none, or the lookup failed), parcelContent stays
                    // empty. An empty content is still posted once when it differs from the last
                    // one.
                    if (activeWindowTitle.Length > 0)
                    {
                        Microsoft.Office.Interop.Word.Windows windows = null;
                        try
                        {
                            windows = WordApp.Windows;
                            for (int i = 1; i <= windows.Count; i++)
                            {
                                Microsoft.Office.Interop.Word.Window w = null;
                                try
                                {
                                    w = windows[i];
                                    // As in GetHostAppWindowHandle: the caption without its
                                    // extension starts the foreground title.
                                    string caption = w.Caption;
                                    // Example: the caption "Plan.v2.docx" becomes "Plan.v2", which
                                    // starts the title "Plan.v2.docx - Word". A caption with no
                                    // dot is compared whole.
                                    int dotLastIndex = caption.LastIndexOf('.');
                                    if (dotLastIndex != -1)
                                        caption = caption.Remove(dotLastIndex);
                                    if (activeWindowTitle.StartsWith(caption))
                                    {
                                        Microsoft.Office.Interop.Word.Document doc = null;
                                        try
                                        {
                                            doc = w.Document;
                                            INTEGRATION_TYPE integration;
                                            // The integration type is copied under mSettingsLock
                                            // and that copy is used for the whole check.
                                            lock (mSettingsLock)
                                            {
                                                integration = mIntegration;
                                            }
                                            if (IsMislabeled(integration, doc, out string labelTextToShow, out string dependentLabelTextToShow,
                                                out List<string> labels, out string timestamp, out string mislabelReason))
                                            {
                                                // labels comes from IsMislabeled, and the marker
                                                // added here is carried into the posted content.
                                                labels.Add("Mislabelled file");
                                            }
                                            parcelContent = CreateJSONContent(doc.FullName, labelTextToShow, dependentLabelTextToShow, labels, timestamp, mislabelReason, w.Caption);
                                        }
                                        catch (Exception e3)
                                        {
                                            WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-2: " + e3.Message);
                                        }
                                        finally
                                        {
                                            if (doc != null)
                                                Marshal.ReleaseComObject(doc);
                                        }
                                        // The first matching window ends the search even if
                                        // building its content failed; parcelContent then stays
                                        // empty.
                                        break;
                                    }
                                }
                                catch (Exception e4)
                                {
                                    WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-3: " + e4.Message);
                                }
                                finally
                                {
                                    if (w != null)
                                        Marshal.ReleaseComObject(w);
                                }
                            }
                        }
                        catch (Exception e5)
                        {
                            WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-4: " + e5.Message);
                        }
                        finally
                        {
                            if (windows != null)
                                Marshal.ReleaseComObject(windows);
                        }
                    }
                    // Only changes are posted, and nothing is posted once shutdown has begun.
                    if (!mShuttingDown && mLastScreenWatermarkContent != parcelContent)
                    {
                        PostActiveWindowInfo(parcelContent);
                        mLastScreenWatermarkContent = parcelContent;
                        WriteLog(LogLevel.DEBUG, "CheckScreenWatermark: Parcel content: " + parcelContent);
                    }
                }
            }
            catch (Exception ex)
            {
                // A sentinel that no built content equals, so the next pass that gets this far
                // posts again even if its content is unchanged.
                mLastScreenWatermarkContent = "FailedToWrite";
                WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-0: " + ex.Message);
            }
            if (mScreenWatermarkTimerShouldRun && !mShuttingDown && mPluginState == PLUGIN_STATUS.ON)
            {
                mScreenWatermarkTimer.Start();
            }
            else
            {
                // The timer stays stopped. With this sentinel, the first pass after it is started
                // again always posts.
                mLastScreenWatermarkContent = "shuttingDownOrStatusOFF";
            }
        }

        private static string GetActiveWindowTitle()
        {
            IntPtr hWnd = GetForegroundWindow();
            // Without a foreground window the title is empty.
            return hWnd == IntPtr.Zero ? string.Empty : GetWindowText(hWnd);
        }
        #endregion

        #region Label in the custom XML part
        /// <summary>
        /// Replaces the label's custom XML part with settingsXml and writes the label's custom
        /// properties and keyword; returns what the document carried before.
        /// </summary>
        private SettingsCurrent SaveAttributeXml(Microsoft.Office.Interop.Word.Document doc, Settings settings, string settingsXml)
        {
            // The previous state is read before the old parts go. DeleteAttributeParts then adds
            // their stamped header and footer texts to it, and it is returned to the caller.
            SettingsCurrent settingsPrev = GetSettingsXml(doc);
            Microsoft.Office.Core.CustomXMLParts xmlParts = null;
            Microsoft.Office.Core.CustomXMLPart xmlPart = null;
            try
            {
                // All old label parts are removed before the new one is added, so a document
                // carries at most one.
                DeleteAttributeParts(doc, settingsPrev);
                xmlParts = doc.CustomXMLParts;
                xmlPart = xmlParts.Add(settingsXml, Type.Missing);
                // Once the new part's id is registered, later reads go straight to this part.
                SetClassifiedDocsPartId(doc, xmlPart.Id);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SaveAttributeXml: " + ex.Message);
            }
            finally
            {
                if (xmlPart != null) Marshal.ReleaseComObject(xmlPart);
                if (xmlParts != null) Marshal.ReleaseComObject(xmlParts);
            }
            SetCustomProperties(doc, settingsPrev.customPropName, settings);
            SetToKeywords(doc, settingsPrev, settings);
            return settingsPrev;
        }

        /// <summary>
        /// Removes the label's custom XML part, custom properties and keyword; returns what the
        /// document carried before.
        /// </summary>
        private SettingsCurrent DeleteAttributeXml(Microsoft.Office.Interop.Word.Document doc)
        {
            SettingsCurrent settingsPrev = GetSettingsXml(doc);
            try
            {
                DeleteAttributeParts(doc, settingsPrev);
                // The empty id marks the document as having no label part, and registers it if it
                // was not yet registered.
                SetClassifiedDocsPartId(doc, string.Empty);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "DeleteAttributeXml: " + ex.Message);
            }
            DeleteCustomProperties(doc, settingsPrev.customPropName);
            DeleteFromKeywords(doc, settingsPrev);
            return settingsPrev;
        }

        /// <summary>
        /// Deletes every custom XML part whose root is mAttributeInternal; the header and footer
        /// texts of the newest one go into settingsPrev as stamped.
        /// </summary>
        private void DeleteAttributeParts(Microsoft.Office.Interop.Word.Document doc, SettingsCurrent settingsPrev)
        {
            Microsoft.Office.Core.CustomXMLParts xmlParts = null;
            Microsoft.Office.Core.CustomXMLPart xmlPart = null;
            Microsoft.Office.Core.CustomXMLNode xmlNode = null;
            bool textsRead = false;
            try
            {
                xmlParts = doc.CustomXMLParts;
                // The loop walks backwards because Delete shifts the later indexes. The last label
                // part is met first, so its texts go into settingsPrev. Example: with label parts
                // at 2 and 3, part 3 is read and deleted, then part 2 is deleted unread.
                for (int c = xmlParts.Count; c > 0; c--)
                {
                    xmlPart = xmlParts[c];
                    // Built-in parts are never touched.
                    if (!xmlPart.BuiltIn && xmlPart.SelectSingleNode("/" + mAttributeInternal) != null)
                    {
                        if (!textsRead)
                        {
                            xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/hdr");
                            if (xmlNode != null)
                            {
                                settingsPrev.headerText = RenderedHeaderFooterText(GetHeaderFooterText(xmlNode), settingsPrev);
                                Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                            }
                            xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/ftr");
                            if (xmlNode != null)
                            {
                                settingsPrev.footerText = RenderedHeaderFooterText(GetHeaderFooterText(xmlNode), settingsPrev);
                                Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                            }
                            textsRead = true;
                        }
                        xmlPart.Delete();
                    }
                    Marshal.ReleaseComObject(xmlPart);
                    xmlPart = null;
                }
            }
            finally
            {
                if (xmlNode != null) Marshal.ReleaseComObject(xmlNode);
                if (xmlPart != null) Marshal.ReleaseComObject(xmlPart);
                if (xmlParts != null) Marshal.ReleaseComObject(xmlParts);
            }
        }

        /// <summary>Points the document's registration at its label part (registering it when new).</summary>
        private void SetClassifiedDocsPartId(Microsoft.Office.Interop.Word.Document doc, string xmlPartId)
        {
            // GetIUnknownForObject adds a reference. Comparing IUnknown pointers is the COM
            // identity test, so two wrappers of the same document match.
            IntPtr pUnk = Marshal.GetIUnknownForObject(doc);
            try
            {
                lock (mClassifiedDocsLock)
                {
                    for (int c = 0; c < mClassifiedDocs.Count; c++)
                    {
                        if (pUnk == mClassifiedDocs[c].docPtr)
                        {
                            mClassifiedDocs[c].xmlPartId = xmlPartId;
                            // The list already holds its own reference for this pointer, so the
                            // one taken by GetIUnknownForObject above is released in finally. Each
                            // entry keeps exactly one reference.
                            return;
                        }
                    }
                    ClassifiedDocumentInfo classifiedInfo = new ClassifiedDocumentInfo();
                    classifiedInfo.docPtr = pUnk;
                    classifiedInfo.xmlPartId = xmlPartId;
                    mClassifiedDocs.Add(classifiedInfo);
                    pUnk = IntPtr.Zero; // kept by the list, released in UnregisterFromClassifiedDocs
                }
            }
            finally
            {
                if (pUnk != IntPtr.Zero) Marshal.Release(pUnk);
            }
        }

        /// <summary>
        /// Registers the document by its IUnknown pointer with the id of its newest label part (or
        /// none), so that later reads go straight to that part.
        /// </summary>
        private void RegisterInClassifiedDocs(Microsoft.Office.Interop.Word.Document doc)
        {
            if (doc == null)
                return;
            Microsoft.Office.Core.CustomXMLParts xmlParts = null;
            Microsoft.Office.Core.CustomXMLPart xmlPart = null;
            string xmlPartId = string.Empty;
            try
            {
                xmlParts = doc.CustomXMLParts;
                // The search stops at the last label part. Without one, the empty id registers the
                // document with no part.
                for (int c = xmlParts.Count; c > 0 && xmlPartId.Length == 0; c--)
                {
                    xmlPart = xmlParts[c];
                    if (!xmlPart.BuiltIn && xmlPart.SelectSingleNode("/" + mAttributeInternal) != null)
                        xmlPartId = xmlPart.Id;
                    Marshal.ReleaseComObject(xmlPart);
                    xmlPart = null;
                }
                SetClassifiedDocsPartId(doc, xmlPartId);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "RegisterInClassifiedDocs: " + ex.Message);
            }
            finally
            {
                if (xmlPart != null) Marshal.ReleaseComObject(xmlPart);
                if (xmlParts != null) Marshal.ReleaseComObject(xmlParts);
            }
        }

        private void UnregisterFromClassifiedDocs(Microsoft.Office.Interop.Word.Document doc)
        {
            IntPtr pUnk = IntPtr.Zero;
            try
            {
                pUnk = Marshal.GetIUnknownForObject(doc);
                lock (mClassifiedDocsLock)
                {
                    for (int c = 0; c < mClassifiedDocs.Count; c++)
                    {
                        if (pUnk == mClassifiedDocs[c].docPtr)
                        {
                            // This releases the reference the list held since
                            // SetClassifiedDocsPartId. The pointer fetched for the comparison is
                            // released separately in finally. SetClassifiedDocsPartId never adds a
                            // second entry for one pointer, so stopping at the first match is
                            // enough.
                            Marshal.Release(mClassifiedDocs[c].docPtr);
                            mClassifiedDocs.RemoveAt(c);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            { WriteLog(LogLevel.EXCEPTION, "UnregisterFromClassifiedDocs: " + ex.Message); }
            finally
            {
                if (pUnk != IntPtr.Zero) Marshal.Release(pUnk);
            }
        }
        #endregion

        #region Label in headers and footers
        /// <summary>
        /// Puts the label's runs into a locked content control at the start of a header or footer.
        /// Linked ones are skipped, and outside the first section so are first-page and even-page
        /// ones that do not exist (as EmbedWatermark does).
        /// </summary>
        void EmbedContentControl(Microsoft.Office.Interop.Word.HeaderFooter header_footer, Settings settings, int sectionNumber)
        {
            // A linked header or footer shows the previous section's content, which gets its own
            // label.
            if (header_footer.LinkToPrevious)
                return;
            if (sectionNumber != 1 && header_footer.Index != WdHeaderFooterIndex.wdHeaderFooterPrimary && !header_footer.Exists)
                return;

            HeaderFooterSettings hf = header_footer.IsHeader ? settings.header : settings.footer;
            Microsoft.Office.Interop.Word.Range HeaderRange = null;
            Microsoft.Office.Interop.Word.Paragraphs paragraphs = null;
            Microsoft.Office.Interop.Word.Range rge = null;
            Microsoft.Office.Interop.Word.ContentControls CCs = null;
            Microsoft.Office.Interop.Word.ContentControl contentControl = null;
            Microsoft.Office.Interop.Word.Range runRange = null;
            try
            {
                // Old controls go first, so labelling again does not stack a second control.
                DeleteContentControl(header_footer);

                // The label takes the first paragraph when it is empty, else a new one before it.
                HeaderRange = header_footer.Range;
                paragraphs = HeaderRange.Paragraphs;
                rge = paragraphs.First.Range;
                if (!IsEmpty(rge.Text))
                {
                    // InsertParagraphBefore grows rge over the new paragraph too. The collections
                    // are fetched again so that rge is exactly the first paragraph, now the empty
                    // one.
                    rge.InsertParagraphBefore();
                    Marshal.ReleaseComObject(rge);
                    Marshal.ReleaseComObject(paragraphs);
                    Marshal.ReleaseComObject(HeaderRange);
                    HeaderRange = header_footer.Range;
                    paragraphs = HeaderRange.Paragraphs;
                    rge = paragraphs.First.Range;
                }
                // The alignment is set on the paragraph before the control is added over it.
                rge.ParagraphFormat.Alignment = hf.alignment;

                CCs = rge.ContentControls;
                contentControl = CCs.Add(WdContentControlType.wdContentControlRichText, rge);
                contentControl.Tag = mAttributeInternal;
                contentControl.Title = settings.customPropName;
                foreach (Run r in hf.runs)
                {
                    // Each run is appended at the end of the control's range. Example: runs
                    // "SECRET" and " internal" give "SECRET internal", each run keeping its own
                    // font.
                    runRange = contentControl.Range;
                    runRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                    runRange.Text = r.text;
                    runRange.Font.Name = r.fontName;
                    runRange.Font.Size = r.fontSize;
                    runRange.Font.Color = (WdColor)r.fontColor;
                    runRange.Font.Bold = r.bold ? 1 : 0;
                    runRange.Font.Italic = r.italic ? 1 : 0;
                    runRange.Font.Underline = r.underline ? WdUnderline.wdUnderlineSingle : WdUnderline.wdUnderlineNone;
                    // 0xFF000000 is a uint literal above int.MaxValue, so unchecked is needed. It
                    // compares as -16777216. A bkColor equal to it leaves the shading untouched.
                    if (hf.bkColor != unchecked((int)0xFF000000))
                        runRange.Shading.BackgroundPatternColor = (WdColor)hf.bkColor;
                    Marshal.ReleaseComObject(runRange);
                    runRange = null;
                }
                // The locks are set only after every run is written, because LockContents would
                // reject the text insertions above.
                contentControl.LockContents = true;
                contentControl.LockContentControl = true;
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "EmbedContentControl: " + e.Message);
            }
            finally
            {
                if (runRange != null) Marshal.ReleaseComObject(runRange);
                if (contentControl != null) Marshal.ReleaseComObject(contentControl);
                if (CCs != null) Marshal.ReleaseComObject(CCs);
                if (rge != null) Marshal.ReleaseComObject(rge);
                if (paragraphs != null) Marshal.ReleaseComObject(paragraphs);
                if (HeaderRange != null) Marshal.ReleaseComObject(HeaderRange);
            }
        }

        /// <summary>
        /// Deletes this add-in's content controls (tagged mAttributeInternal) with their text from a
        /// header or footer; a paragraph left empty goes too unless it is the only one.
        /// </summary>
        void DeleteContentControl(Microsoft.Office.Interop.Word.HeaderFooter header_footer)
        {
            Microsoft.Office.Interop.Word.Range HeaderRange = null;
            Microsoft.Office.Interop.Word.ContentControls CCs = null;
            Microsoft.Office.Interop.Word.ContentControl contentControl = null;
            Microsoft.Office.Interop.Word.Range rge = null;
            try
            {
                HeaderRange = header_footer.Range;
                CCs = HeaderRange.ContentControls;
                // Counting down keeps the remaining indexes valid while controls are deleted.
                for (int i = CCs.Count; i > 0; i--)
                {
                    contentControl = CCs[i];
                    if (contentControl.Tag == mAttributeInternal)
                    {
                        rge = contentControl.Range;
                        // The start is recorded before the delete, so the paragraph that held the
                        // control can be found afterwards.
                        int start = rge.Start;
                        // Both locks must come off first, because Delete fails on a locked
                        // control. Delete(true) also removes the control's text.
                        contentControl.LockContentControl = false;
                        contentControl.LockContents = false;
                        contentControl.Delete(true);
                        Marshal.ReleaseComObject(rge);
                        rge = null;

                        rge = header_footer.Range;
                        // A header or footer always keeps at least one paragraph, so a lone one is
                        // never deleted. When no paragraph contains start, the first paragraph is
                        // checked.
                        if (rge.Paragraphs.Count > 1)
                        {
                            Microsoft.Office.Interop.Word.Range para = rge.Paragraphs.First.Range;
                            foreach (Microsoft.Office.Interop.Word.Paragraph p in rge.Paragraphs)
                            {
                                if (p.Range.Start <= start && start < p.Range.End)
                                    para = p.Range;
                            }
                            if (IsEmpty(para.Text))
                                para.Delete();
                        }
                        Marshal.ReleaseComObject(rge);
                        rge = null;
                    }
                    Marshal.ReleaseComObject(contentControl);
                    contentControl = null;
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "DeleteContentControl: " + e.Message);
            }
            finally
            {
                if (rge != null) Marshal.ReleaseComObject(rge);
                if (contentControl != null) Marshal.ReleaseComObject(contentControl);
                if (CCs != null) Marshal.ReleaseComObject(CCs);
                if (HeaderRange != null) Marshal.ReleaseComObject(HeaderRange);
            }
        }

        /// <summary>The text of a header or footer as the Nordato check compares it.</summary>
        private string GetHeaderFooterText(Microsoft.Office.Interop.Word.HeaderFooter header_footer)
        {
            Microsoft.Office.Interop.Word.Range range = null;
            try
            {
                range = header_footer.Range;
                return CleanupNordatoShit(range.Text);
            }
            finally
            {
                if (range != null) Marshal.ReleaseComObject(range);
            }
        }
        #endregion

        #region Watermark
        /// <summary>
        /// Deletes this add-in's watermarks from one header: shapes named with mAttributeInternal,
        /// and WordArt showing the previous label's watermark text. False when a deletion fails.
        /// </summary>
        bool DeleteWatermark(Microsoft.Office.Interop.Word.HeaderFooter header, SettingsCurrent settingsPrev)
        {
            bool success = true;
            Microsoft.Office.Interop.Word.Shapes shapes = null;
            Microsoft.Office.Interop.Word.Shape shape = null;
            try
            {
                string watermarkText = RenderedWatermarkText(settingsPrev);
                shapes = header.Shapes;
                for (int i = shapes.Count; i > 0; i--)
                {
                    shape = shapes[i];
                    // The name test finds shapes this add-in named. The text test finds WordArt
                    // that Word renamed but that still shows the previous label's text.
                    if (shape.Name.StartsWith(mAttributeInternal) || IsWatermarkText(shape, watermarkText))
                    {
                        try
                        {
                            shape.Delete();
                        }
                        catch (Exception ex)
                        {
                            WriteLog(LogLevel.EXCEPTION, "DeleteWatermark: " + ex.Message);
                            // A failed deletion does not stop the loop; the remaining shapes are
                            // still tried.
                            success = false;
                        }
                    }
                    Marshal.ReleaseComObject(shape);
                    shape = null;
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "DeleteWatermark: " + e.Message);
                success = false;
            }
            finally
            {
                if (shape != null) Marshal.ReleaseComObject(shape);
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }
            return success;
        }

        /// <summary>
        /// Gives the label's name back to WordArt watermarks that show the label's watermark text
        /// under another name (Word renames shapes, e.g. when headers are copied). True when a
        /// name was changed.
        /// </summary>
        bool CheckWatermarkNames(Microsoft.Office.Interop.Word.Document doc, SettingsCurrent settingsCurrent)
        {
            bool changed = false;
            Microsoft.Office.Interop.Word.Sections Sections = null;
            Microsoft.Office.Interop.Word.Section Section = null;
            Microsoft.Office.Interop.Word.HeadersFooters HeadersFooters = null;
            Microsoft.Office.Interop.Word.HeaderFooter HeaderFooter = null;
            Microsoft.Office.Interop.Word.Shapes shapes = null;
            Microsoft.Office.Interop.Word.Shape shape = null;
            try
            {
                string watermarkText = RenderedWatermarkText(settingsCurrent);
                // An empty text matches nothing, so no shape can be renamed.
                if (watermarkText.Length == 0)
                    return false;
                Random Rnd = new Random();
                Sections = doc.Sections;
                for (int si = 1; si <= Sections.Count; si++)
                {
                    Section = Sections[si];
                    HeadersFooters = Section.Headers;
                    // Indexes 1 to 3 are WdHeaderFooterIndex primary, first page and even pages.
                    for (int i = 1; i <= 3; i++)
                    {
                        HeaderFooter = HeadersFooters[(WdHeaderFooterIndex)i];
                        shapes = HeaderFooter.Shapes;
                        for (int s = 1; s <= shapes.Count; s++)
                        {
                            shape = shapes[s];
                            if (!shape.Name.StartsWith(mAttributeInternal) && IsWatermarkText(shape, watermarkText))
                            {
                                // Rnd.Next is a non-negative int, giving names such as
                                // mAttributeInternal followed by "48213". DeleteWatermark finds
                                // shapes by this prefix. Renaming does not change the count, so
                                // the forward loop stays valid.
                                shape.Name = mAttributeInternal + Rnd.Next().ToString();
                                changed = true;
                            }
                            Marshal.ReleaseComObject(shape);
                            shape = null;
                        }
                        Marshal.ReleaseComObject(shapes);
                        shapes = null;
                        Marshal.ReleaseComObject(HeaderFooter);
                        HeaderFooter = null;
                    }
                    Marshal.ReleaseComObject(HeadersFooters);
                    HeadersFooters = null;
                    Marshal.ReleaseComObject(Section);
                    Section = null;
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "CheckWatermarkNames: " + e.Message);
            }
            finally
            {
                if (shape != null) Marshal.ReleaseComObject(shape);
                if (shapes != null) Marshal.ReleaseComObject(shapes);
                if (HeaderFooter != null) Marshal.ReleaseComObject(HeaderFooter);
                if (HeadersFooters != null) Marshal.ReleaseComObject(HeadersFooters);
                if (Section != null) Marshal.ReleaseComObject(Section);
                if (Sections != null) Marshal.ReleaseComObject(Sections);
            }
            return changed;
        }

        /// <summary>The watermark text as EmbedWatermark drew it: timestamp resolved, at most 199 characters.</summary>
        private string RenderedWatermarkText(SettingsCurrent settings)
        {
            string s = settings.watermarkText.Replace(TIMESTAMP, settings.timestamp);
            // Example: a 250-character text keeps its first 199 characters. This has to match what
            // was drawn exactly, or IsWatermarkText misses the shape.
            if (s.Length > 199)
                s = s.Remove(199);
            return s;
        }

        /// <summary>A header or footer text of the label's part as HeaderFooterToXml stamped it: "\n" as
        /// Word's manual line break (0x0B), timestamp resolved.</summary>
        private static string RenderedHeaderFooterText(string text, SettingsCurrent settings)
        {
            // "\n" is replaced before the timestamp is filled in. Example: "Secret\n%TIMESTAMP%"
            // with timestamp "T" gives "Secret", char 0x0B, then "T".
            return text.Replace("\n", ((char)0x0B).ToString()).Replace(TIMESTAMP, settings.timestamp);
        }

        private bool IsWatermarkText(Microsoft.Office.Interop.Word.Shape shape, string watermarkText)
        {
            if (watermarkText.Length == 0)
                return false;
            try
            {
                // This is an exact, case-sensitive comparison with the whole WordArt text.
                return shape.TextEffect.Text == watermarkText;
            }
            catch (Exception)
            {
                return false;   // not WordArt
            }
        }
        #endregion

        #region Native dialog helper and Win32
        /// <summary>
        /// CharSet.Unicode passes every string as UTF-16. Each entry point comes as a 64 and a 32
        /// variant.
        /// </summary>
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern int SelectFileClassification64(string list);
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern int SelectFileClassification32(string list);

        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern void MislabeledMessageBox64(string patterns);
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern void MislabeledMessageBox32(string patterns);

        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern bool GetOverrideClassifyJustification64(string patterns, out string userDescription);
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern bool GetOverrideClassifyJustification32(string patterns, out string userDescription);

        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern void FileClassificationBlockedMessageBox64(string patterns);
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern void FileClassificationBlockedMessageBox32(string patterns);

        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern int ShowMenu64(string header, string list, string prompt, string btnOKname, string btnCancelName);
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern int ShowMenu32(string header, string list, string prompt, string btnOKname, string btnCancelName);

        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern void ShowSimpleMessageBox64(string header, string prompt, string patterns, string btnOKname);
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern void ShowSimpleMessageBox32(string header, string prompt, string patterns, string btnOKname);

        /// <summary>
        /// The marshaller frees a returned string with CoTaskMemFree, so the native side must
        /// allocate it with CoTaskMemAlloc. The same rule applies to the out strings above.
        /// </summary>
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern string GetOSTimestamp64();
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern string GetOSTimestamp32();

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        /// <summary>
        /// OpenEvent returns IntPtr.Zero on failure. SetLastError keeps the error code readable
        /// through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetEvent(IntPtr hEvent);
        #endregion
    }
}

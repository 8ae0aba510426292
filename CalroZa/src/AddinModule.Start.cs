using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using AddinExpress.PP;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace CalroZa
{
    /// <summary>
    ///   The module's start: the constructor Office's loader runs, the state the other parts share,
    ///   the designer's fields and the module handlers the designer wires.
    /// </summary>
    public partial class AddinModule : ADXAddinModule
    {
        public AddinModule()
        {
            InitializeComponent();
            // Both are Windows Forms timers, so Tick runs on the thread that owns the message
            // loop. Neither timer is started here.
            mScreenWatermarkTimer.Tick += new EventHandler(ScreenWatermarkTimer_Tick);
            mDocumentOpenMislabeledTimer.Tick += new EventHandler(DocumentOpenMislabeledTimer_Tick);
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

        // Posted through SendMessage when a save has finished (CommandBarsUpdate sees it pending).
        private const int WM_RiseAfterSaveEvent = 0x0400 + 100;
        // Posted to the module when the policy file changes.
        private const int WM_ApplySettings = 0x0400 + 101;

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

        #region Designer fields
        private System.ComponentModel.IContainer components;
        private AddinExpress.MSO.ADXPowerPointAppEvents adxPowerPointAppEvents1;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTab1;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroup1;
        internal AddinExpress.MSO.ADXRibbonMenu adxRibbonMenu1;
        private System.Windows.Forms.ImageList imageList32;
        private System.Windows.Forms.ImageList imageList16;
        private AddinExpress.PP.ADXPowerPointTaskPanesManager adxPowerPointTaskPanesManager1;
        private AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem adxPowerPointTaskPanesCollectionItem1;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileSaveAsPdfOrXps;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileSendAsAttachment;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileEmailAsPdfEmailAttachment;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileEmailAsXpsEmailAttachment;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileInternetFax;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FilePublishSlides;
        #endregion

        #region Fields
        private readonly object mSettingsLock = new object();
        private readonly object mLogFileLocker = new object();
        private readonly object mClassifiedDocsLock = new object();
        private readonly object mSavedDocsLock = new object();

        private ClassificationConfig mClassificationCfg = new ClassificationConfig();
        private SettingsRaw mSettingsRaw = new SettingsRaw();
        private PaneSettings mPaneSettings = new PaneSettings();
        private readonly List<string> mMenuItems = new List<string>();
        private readonly Languages mLangStrings = new Languages();

        private readonly List<ClassifiedDocumentInfo> mClassifiedDocs = new List<ClassifiedDocumentInfo>();
        private readonly List<ClassifiedDocumentInfoNordato> mClassifiedDocsNordato = new List<ClassifiedDocumentInfoNordato>();
        private readonly List<IntPtr> mSavedDocs = new List<IntPtr>();

        // The designer attaches every handler, which is the ELVEDOR set of SetFunctionality.
        private INTEGRATION_TYPE mIntegration = INTEGRATION_TYPE.ELVEDOR;
        private CLASSIFICATION_STATUS mClassificationStatus = CLASSIFICATION_STATUS.OFF;
        private PLUGIN_STATUS mPluginState = PLUGIN_STATUS.ON;
        /// <summary>
        /// DEBUG lines are dropped until ApplySettings finds the DEBUG file. The debug lines
        /// written before the first ApplySettings never reach the log.
        /// </summary>
        private LogLevel mLogLevel = LogLevel.EXCEPTION | LogLevel.INFO;
        private HOST_VERSION mHostVersion = HOST_VERSION.UNDEFINED;

        private bool mAdhoc;
        private bool mAllowOverrideClassification;
        private uint mAllowOverrideClassificationOpt;
        private bool mForceUserToJustify;
        private uint mForceUserToJustifyOpt;
        private bool mOwnerOnly;
        private bool mForceCorrectClassification;
        private bool mOnSaveInspectionEnabled = true;
        private uint mServerPort;
        private readonly int mSessionId = Process.GetCurrentProcess().SessionId;
        private int mScanningBarDelay = 3;
        /// <summary>
        /// This holds the Environment.TickCount of the last accepted policy read, with 0 meaning
        /// none yet. ApplySettings ignores calls within 5000 ms of it.
        /// </summary>
        private long mTimeStampConfigFile;

        private bool mShuttingDown;
        private bool mOnClosing;
        private bool mOnProcessingAfterSave;
        private bool mOnProcessingBackstageEvent;
        // The presentation whose save is waiting for its after-save processing, and its extension then.
        private IntPtr mDocPtrBeforeSave = IntPtr.Zero;
        private string mDocExtensionBeforeSave = string.Empty;

        private bool mScreenWatermarkTimerShouldRun;
        private string mLastScreenWatermarkContent = string.Empty;
        private string mActiveWindowTitle = string.Empty;
        // The presentation found mislabelled on open, shown by the timer's popup.
        private string mDocumentOpenName = string.Empty;
        private string mMislabelReason = string.Empty;

        // Names and places: the add-in's folder holds the policy, the agent's requests directory,
        // the watermark signals and images, and the log.
        private readonly string mAddinDllDirectory = Path.GetDirectoryName(typeof(AddinModule).Assembly.Location);
        private string mAddinsRootDirectory;
        private string mConfigFileName = "ClassifierPowerPoint.cfg";
        private string mRequestsDirectory;
        private string mParcelNamePrefix = "ppt_";
        private string mInspectionDirPefix = "inspection_";
        private string mScreenWatermarkDir;
        private string mScreenWatermarkSignalName;
        private string mPrintWatermarkSignalName;
        private string mWmImageDir;
        private string mLogFileName;
        private string mAttributeInternal = "ELVEDORClassification";
        private string mDefaultCustomPropName = "Classification";
        internal string mDefaultMenuCaption = "Unclassified";
        private string mHeaderShapeName = "ELVEDORHeader";
        private string mFooterShapeName = "ELVEDORFooter";
        private string mWatermarkShapeName = "ELVEDORWatermark";

        // Checks the screen watermark; shows the mislabel popup once an open has finished.
        private readonly System.Windows.Forms.Timer mScreenWatermarkTimer = new System.Windows.Forms.Timer() { Interval = 1000 };
        private readonly System.Windows.Forms.Timer mDocumentOpenMislabeledTimer = new System.Windows.Forms.Timer() { Interval = 500 };

        // Tells the module (through SendMessage) that the agent rewrote the policy file.
        private FileSystemWatcher mConfigFileWatcher;
        #endregion

        internal PowerPoint.Application PowerPointApp
        {
            // The as-cast yields null when the host object is not a PowerPoint Application.
            get { return HostApplication as PowerPoint.Application; }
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
            // mLogFileName must be set before the WriteLog below.
            mLogFileName = Path.Combine(mAddinDllDirectory, "CalroZa.log");
            // HostMajorVersion is cast straight to HOST_VERSION, so a version with no named member
            // still yields a value, which the log shows as a number.
            mHostVersion = (HOST_VERSION)HostMajorVersion;
            WriteLog(LogLevel.INFO, "AddinInitialize: " + AddinName + ", PowerPoint " + mHostVersion.ToString());
            CheckRegistry();
            SetupServicePointManager();
        }

        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "AddinStartupComplete");
            DefineLanguage();
            // The first ApplySettings runs before the watcher exists and sets
            // mTimeStampConfigFile. A change to the policy file within the next 5000 ms is
            // ignored, not deferred.
            ApplySettings();
            try
            {
                // The file ApplySettings reads; its name is compared, as a watcher's filter
                // takes wildcards.
                string pathname = mAddinsRootDirectory + "\\" + mConfigFileName;
                string configName = Path.GetFileName(pathname);
                // The watcher covers the whole folder. FileSystemWatcher raises events on a
                // thread-pool thread, so the handler only sends WM_ApplySettings, and
                // ApplySettings runs from AddinModule_OnSendMessage.
                mConfigFileWatcher = new FileSystemWatcher(Path.GetDirectoryName(pathname));
                FileSystemEventHandler changed = (s, args) => { if (args.Name == configName) SendMessage(WM_ApplySettings); };
                mConfigFileWatcher.Changed += changed;
                // Created is handled as well as Changed, so a policy file that appears after being
                // deleted also triggers a read.
                mConfigFileWatcher.Created += changed;
                // Events stay enabled for the module's lifetime. If anything in this block throws,
                // the add-in keeps its first settings and never rereads the file.
                mConfigFileWatcher.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "AddinStartupComplete: " + ex.Message);
            }
        }

        private void AddinModule_OnError(object sender, AddinExpress.MSO.ADXErrorEventArgs e)
        {
            WriteLog(LogLevel.EXCEPTION, "OnError: " + e.ADXError.Message);
            // The error is logged and marked handled so it goes no further.
            e.Handled = true;
        }

        private void AddinModule_OnRibbonBeforeCreate(object sender, string ribbonId)
        {
            WriteLog(LogLevel.DEBUG, "OnRibbonBeforeCreate: " + ribbonId);
            // DefineLanguage runs again before each ribbon is created.
            DefineLanguage();
        }

        private void AddinModule_OnSendMessage(object sender, ADXSendMessageEventArgs e)
        {
            if (e.Message == WM_RiseAfterSaveEvent)
            {
                ProcessAfterSave();
            }
            else if (e.Message == WM_ApplySettings)
            {
                ApplySettings();
            }
        }

        private void adxPowerPointTaskPanesManager1_ADXError(object sender, AddinExpress.MSO.ADXErrorEventArgs e)
        {
            WriteLog(LogLevel.EXCEPTION, "TaskPane: " + e.ADXError.Message);
            e.Handled = true;
        }
        #endregion

        #region Timers
        private void ScreenWatermarkTimer_Tick(object sender, EventArgs e)
        {
            CheckScreenWatermark();
        }

        /// <summary>The popup for a presentation found mislabelled on open, shown once the open has finished.</summary>
        private void DocumentOpenMislabeledTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before the popup, so the popup shows once per start. Without
            // this, the timer could tick again while a modal popup pumps messages.
            mDocumentOpenMislabeledTimer.Stop();
            ShowMislabeledPopup(mDocumentOpenName, mMislabelReason);
        }
        #endregion

        /// <summary>
        /// The work a save leaves for after it (queued by ActivateAfterSaveEvent, raised from
        /// CommandBarsUpdate). As in the Excel add-in: when the save changed the file's format (a
        /// Save As, e.g. of a new presentation), the label is written again in full and the
        /// presentation saved once more.
        /// </summary>
        private void ProcessAfterSave()
        {
            // The pending pointer and extension are taken and cleared before any check. An early
            // return therefore discards them too, and a later save cannot reuse a stale value.
            IntPtr docPtr = mDocPtrBeforeSave;
            string extensionBefore = mDocExtensionBeforeSave;
            mDocPtrBeforeSave = IntPtr.Zero;
            mDocExtensionBeforeSave = string.Empty;
            if (docPtr == IntPtr.Zero || mOnClosing || mIntegration != INTEGRATION_TYPE.ELVEDOR)
                return;

            WriteLog(LogLevel.DEBUG, "ProcessAfterSave");
            PowerPoint.Presentations docs = null;
            PowerPoint.Presentation doc = null;
            // The flag is raised for the lookup and the extra Save, and cleared in finally on
            // every path, including exceptions.
            mOnProcessingAfterSave = true;
            try
            {
                docs = PowerPointApp.Presentations;
                // Presentations are matched by their IUnknown address, which COM keeps the same
                // for one object. GetIUnknownForObject adds a reference, and the Release below
                // returns it on every pass. Non-matching presentations are released at once, while
                // the match is kept in doc and released in finally.
                for (int i = 1; i <= docs.Count && doc == null; i++)
                {
                    PowerPoint.Presentation p = docs[i];
                    IntPtr ptr = Marshal.GetIUnknownForObject(p);
                    if (ptr == docPtr)
                        doc = p;
                    else
                        Marshal.ReleaseComObject(p);
                    Marshal.Release(ptr);
                }
                // Saved must be true, so a save that failed or was cancelled leaves nothing to
                // redo.
                if (doc != null && doc.Saved == MsoTriState.msoTrue)
                {
                    // The current extension is lower-cased, so the stored one must also be lower
                    // case. Otherwise every save looks like a format change.
                    string extension = Path.GetExtension(doc.FullName).ToLower();
                    if (extension != extensionBefore)
                    {
                        string customPropName = string.Empty;
                        string label = GetAttributeXml(doc, ref customPropName);
                        if (label.Length > 0 && IsSupportedFormat(extension))
                        {
                            SaveAttributeXml(doc, label, Originator.Adhoc, false);
                            // Save is called only when rewriting the label dirtied the
                            // presentation. mOnProcessingAfterSave is still set while it runs.
                            if (doc.Saved == MsoTriState.msoFalse)
                                doc.Save();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ProcessAfterSave: " + ex.Message);
            }
            finally
            {
                mOnProcessingAfterSave = false;
                if (doc != null) Marshal.ReleaseComObject(doc);
                if (docs != null) Marshal.ReleaseComObject(docs);
            }
            // This runs after the work whether or not it failed, but not after the early return.
            UpdateVisuals();
        }

        /// <summary>
        /// Before PowerPoint prints: when the print-watermark signal file exists, posts the label
        /// data for the print watermark (PrintWatermarkInfo), as the Excel add-in does before a
        /// print. PowerPoint's print event cannot be cancelled, so a mislabelled presentation under
        /// forced correction only gets the mislabel popup.
        /// </summary>
        private void adxPowerPointAppEvents1_PresentationPrint(object sender, object hostObj)
        {
            // This quick exit reads the fields without the lock. The rest of the method uses the
            // copy taken under mSettingsLock below.
            if ((mPluginState == PLUGIN_STATUS.OFF) || (mIntegration == INTEGRATION_TYPE.UNDEFINED)) return;

            PowerPoint.Presentation doc = hostObj as PowerPoint.Presentation;
            if (doc == null) return;

            INTEGRATION_TYPE integration;
            lock (mSettingsLock)
            {
                integration = mIntegration;
            }

            WriteLog(LogLevel.DEBUG, "PresentationPrint");

            PowerPoint.DocumentWindow window = null;
            try
            {
                // With DISABLED only the window caption is embedded, and no label is read.
                if (integration == INTEGRATION_TYPE.DISABLED)
                {
                    Directory.CreateDirectory(mScreenWatermarkDir);
                    if (File.Exists(mPrintWatermarkSignalName))
                    {
                        window = PowerPointApp.ActiveWindow;
                        string title = window.Caption;
                        if (title.Length > 0)
                        {
                            string stringToEmbed = CreateJSONContent(String.Empty, String.Empty, String.Empty, new List<string>(), String.Empty, String.Empty, title);
                            PostPrintWatermarkInfo(stringToEmbed);
                            WriteLog(LogLevel.DEBUG, "PresentationPrint: Parcel content: " + stringToEmbed);
                        }
                    }
                }
                else
                {
                    string labelTextToShow;
                    string dependentLabelTextToShow;
                    List<string> labels;
                    string timestamp;
                    string mislabelReason;
                    bool mislabeled = IsMislabeled(integration, doc, out labelTextToShow, out dependentLabelTextToShow, out labels, out timestamp, out mislabelReason);
                    // The popup is shown only under forced correction and only for integrations
                    // other than ELVEDOR and MS. Printing goes on either way.
                    if (mislabeled && mForceCorrectClassification && integration != INTEGRATION_TYPE.ELVEDOR && integration != INTEGRATION_TYPE.MS)
                    {
                        ShowMislabeledPopup(doc.Name, mislabelReason);
                    }

                    Directory.CreateDirectory(mScreenWatermarkDir);
                    if (File.Exists(mPrintWatermarkSignalName))
                    {
                        window = PowerPointApp.ActiveWindow;
                        // An empty caption skips posting, so no watermark data goes out for that
                        // print.
                        string title = window.Caption;
                        if (title.Length > 0)
                        {
                            if (mislabeled)
                                labels.Add("Mislabelled file");
                            string stringToEmbed = CreateJSONContent(String.Empty, labelTextToShow, dependentLabelTextToShow, labels, timestamp, mislabelReason, title);
                            PostPrintWatermarkInfo(stringToEmbed);
                            WriteLog(LogLevel.DEBUG, "PresentationPrint: Parcel content: " + stringToEmbed);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                WriteLog(LogLevel.EXCEPTION, "PresentationPrint: " + exception.Message);
            }
            finally
            {
                // Only one window is taken on any path, so this single release covers both
                // branches.
                if (window != null)
                    Marshal.ReleaseComObject(window);
            }
        }
    }
}

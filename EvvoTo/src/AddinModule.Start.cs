using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using AddinExpress.MSO;
using AddinExpress.XL;
using Microsoft.Office.Interop.Excel;

namespace EvvoTo
{
    /// <summary>
    ///   Add-in Express Add-in Module: its start, the state the other parts share, and the label
    ///   storage in the workbook (custom XML part, custom properties, keywords, page setup).
    /// </summary>
    public partial class AddinModule : ADXAddinModule
    {
        public AddinModule()
        {
            // Visual styles are enabled before InitializeComponent creates any controls.
            System.Windows.Forms.Application.EnableVisualStyles();
            InitializeComponent();
            // The timers are only hooked here; they are started elsewhere.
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

        // Message posted to the module when the policy file changes.
        private const int WM_ApplySettings = 0x0400 + 100;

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

        #region Designer components
        private System.ComponentModel.IContainer components;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTab1;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroup1;
        internal AddinExpress.MSO.ADXRibbonMenu adxRibbonMenu1;
        private System.Windows.Forms.ImageList imageList32;
        private System.Windows.Forms.ImageList imageList16;
        private AddinExpress.XL.ADXExcelTaskPanesManager adxExcelTaskPanesManager1;
        private AddinExpress.XL.ADXExcelTaskPanesCollectionItem adxExcelTaskPanesCollectionItem1;
        private AddinExpress.MSO.ADXExcelAppEvents adxExcelAppEvents1;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileSaveAsPdfOrXps;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileSendAsAttachment;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileEmailAsPdfEmailAttachment;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileEmailAsXpsEmailAttachment;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileInternetFax;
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
        private readonly List<ClassifiedDocumentInfo> mClassifiedDocs = new List<ClassifiedDocumentInfo>();
        private readonly List<ClassifiedDocumentInfoNordato> mClassifiedDocsNordato = new List<ClassifiedDocumentInfoNordato>();
        private readonly List<IntPtr> mSavedDocs = new List<IntPtr>();

        // The designer wires the ELVEDOR handlers, so that is the mode the module starts in.
        private INTEGRATION_TYPE mIntegration = INTEGRATION_TYPE.ELVEDOR;
        /// <summary>
        /// Classification starts OFF while the add-in itself starts ON.
        /// </summary>
        internal CLASSIFICATION_STATUS mClassificationStatus = CLASSIFICATION_STATUS.OFF;
        private PLUGIN_STATUS mPluginState = PLUGIN_STATUS.ON;
        /// <summary>
        /// LogLevel is used as flags, so both exceptions and info messages are logged by default.
        /// </summary>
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
        private int mHostVersion;
        /// <summary>
        /// The Windows session id is read once, when the module is constructed.
        /// </summary>
        private readonly int mSessionId = Process.GetCurrentProcess().SessionId;

        // The format a workbook had before its save, compared after a Save As.
        private XlFileFormat mFileFormatBeforeSave;

        // The workbook found mislabelled on open, shown by the timer's popup.
        private string mDocumentOpenName = string.Empty;
        private string mMislabelReason = string.Empty;

        // Last foreground title and last content posted by the screen-watermark check.
        private string mActiveWindowTitle = string.Empty;
        private string mLastScreenWatermarkContent = string.Empty;

        // Names and places: the add-in's folder holds the policy, the agent's requests directory,
        // the watermark signals and images, and the log; the watermark picture is copied to a
        // folder of this process.
        private string mAddinDllDirectory = Path.GetDirectoryName(typeof(AddinModule).Assembly.Location);
        private string mAddinsRootDirectory;
        private string mConfigFileName = "ClassifierExcel.cfg";
        private string mRequestsDirectory;
        private string mParcelNamePrefix = "xls_";
        private string mInspectionDirPefix = "inspection_";
        private string mScreenWatermarkDir;
        private string mScreenWatermarkSignalName;
        private string mPrintWatermarkSignalName;
        private string mWmImageDir;
        private string mThisAddinTmpFolder;
        private string mWmImageFileName = "ClassifierWatermark.png";
        private string mWmImageFileCopy;
        private string mLogFileName;
        private string mAttributeInternal = "ELVEDORClassification";
        private string mDefaultCustomPropName = "Classification";
        internal string mDefaultMenuCaption = "Unclassified";

        // Shows the mislabel popup once the open has finished; checks the screen watermark.
        private readonly System.Windows.Forms.Timer mDocumentOpenMislabeledTimer = new System.Windows.Forms.Timer() { Interval = 500 };
        private readonly System.Windows.Forms.Timer mScreenWatermarkTimer = new System.Windows.Forms.Timer() { Interval = 1000 };

        // Tells the module (through SendMessage) that the agent rewrote the policy file.
        private FileSystemWatcher mConfigFileWatcher;
        #endregion

        internal Microsoft.Office.Interop.Excel.Application ExcelApp
        {
            // This is null when the host is not an Excel Application object.
            get { return HostApplication as Microsoft.Office.Interop.Excel.Application; }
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
            // The process id goes into the temp folder's name so that two Excel processes never
            // share the watermark image copy.
            mThisAddinTmpFolder = Path.Combine(Path.GetTempPath(), "EvvoTo_" + Process.GetCurrentProcess().Id);
            mWmImageFileCopy = Path.Combine(mThisAddinTmpFolder, mWmImageFileName);
            mLogFileName = Path.Combine(mAddinDllDirectory, "EvvoTo.log");
            // The host's major version is kept for the rest of the session and logged.
            mHostVersion = HostMajorVersion;
            WriteLog(LogLevel.INFO, "AddinInitialize: " + AddinName + ", Excel " + mHostVersion);
            CheckRegistry();
            SetupServicePointManager();
        }

        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "AddinStartupComplete");
            DefineLanguage();
            ApplySettings();
            try
            {
                // The file ApplySettings reads; its name is compared, as a watcher's filter
                // takes wildcards.
                string pathname = mAddinsRootDirectory + "\\" + mConfigFileName;
                string configName = Path.GetFileName(pathname);
                mConfigFileWatcher = new FileSystemWatcher(Path.GetDirectoryName(pathname));
                // FileSystemWatcher raises its events on a thread-pool thread, so the handler only
                // sends a message and ApplySettings runs in the module. One write can raise
                // several Changed events, and each one sends a message.
                FileSystemEventHandler changed = (s, args) => { if (args.Name == configName) SendMessage(WM_ApplySettings); };
                mConfigFileWatcher.Changed += changed;
                mConfigFileWatcher.Created += changed;
                // Raising is enabled only after both handlers are attached.
                mConfigFileWatcher.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                // If the watcher cannot be set up, the add-in goes on with the settings already
                // applied above.
                WriteLog(LogLevel.EXCEPTION, "AddinStartupComplete: " + ex.Message);
            }
        }

        private void AddinModule_OnError(object sender, ADXErrorEventArgs e)
        {
            WriteLog(LogLevel.EXCEPTION, "OnError: " + e.ADXError.Message);
            // Marking the error handled keeps Add-in Express from reporting it further; it is only
            // logged.
            e.Handled = true;
        }

        private void AddinModule_OnSendMessage(object sender, ADXSendMessageEventArgs e)
        {
            if (e.Message == WM_ApplySettings)
            {
                ApplySettings();
            }
        }

        private void AddinModule_OnRibbonBeforeCreate(object sender, string ribbonId)
        {
            WriteLog(LogLevel.DEBUG, "OnRibbonBeforeCreate: " + ribbonId);
            DefineLanguage();
        }

        private void adxExcelTaskPanesManager1_ADXError(object sender, ADXErrorEventArgs e)
        {
            WriteLog(LogLevel.EXCEPTION, "TaskPane: " + e.ADXError.Message);
            // Errors of the task panes manager are likewise only logged.
            e.Handled = true;
        }

        private void ScreenWatermarkTimer_Tick(object sender, EventArgs e)
        {
            CheckScreenWatermark();
        }

        /// <summary>The popup for a workbook found mislabelled on open, shown once the open has finished.</summary>
        private void DocumentOpenMislabeledTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so the popup shows once. Otherwise it would fire again
            // every 500 ms, even while the modal popup pumps messages.
            mDocumentOpenMislabeledTimer.Stop();
            ShowMislabeledPopup(mDocumentOpenName, mMislabelReason);
        }
        #endregion

        #region Label storage
        /// <summary>
        /// The workbook's label part: the last non-built-in custom XML part whose root is
        /// mAttributeInternal, or null.
        /// </summary>
        private Microsoft.Office.Core.CustomXMLPart FindAttributePart(Microsoft.Office.Core.CustomXMLParts xmlParts)
        {
            // CustomXMLParts is indexed from 1, so the walk runs Count down to 1. Walking
            // backwards makes the last matching part win when a workbook carries more than one.
            for (int ix = xmlParts.Count; ix > 0; ix--)
            {
                Microsoft.Office.Core.CustomXMLPart part = xmlParts[ix];
                // Built-in parts are skipped even if their root matched. A part qualifies when its
                // root element is named mAttributeInternal.
                if (!part.BuiltIn && part.SelectSingleNode("/" + mAttributeInternal) != null)
                {
                    return part;
                }
            }
            return null;
        }

        /// <summary>
        /// Labels the workbook: the label part is replaced by one built from the current settings
        /// (GetNewSettings), then the custom properties, the keywords and the sheets' headers,
        /// footers and watermark follow it. The old part's settings say what to take away first.
        /// </summary>
        private void SaveAttributeXml(Workbook doc, string value, Originator originator)
        {
            WriteLog(LogLevel.DEBUG, "SaveAttributeXml: " + value);
            Microsoft.Office.Core.CustomXMLParts xmlParts = null;
            try
            {
                xmlParts = doc.CustomXMLParts;
                // With no old part, settingsOld stays a default Settings and oldAttrName stays
                // empty. The removal steps below are then given nothing from an earlier label.
                Settings settingsOld = new Settings();
                string oldAttrName = string.Empty;
                Microsoft.Office.Core.CustomXMLPart oldPart = FindAttributePart(xmlParts);
                if (oldPart != null)
                {
                    settingsOld = SettingsFromXML(oldPart.XML);
                    oldAttrName = settingsOld.customPropName;
                }

                string settingsXml;
                Settings settingsNew;
                // The new part is built from the shared settings under mSettingsLock, so it comes
                // from one consistent set.
                lock (mSettingsLock)
                {
                    settingsNew = GetNewSettings(value, out settingsXml, originator);
                }

                // The old part goes without being restored by the delete hook.
                UnregisterFromClassifiedDocs(doc);
                if (oldPart != null)
                {
                    oldPart.Delete();
                }
                xmlParts.Add(settingsXml);
                RegisterInClassifiedDocs(doc);

                // The old property name is passed so that a label stored under a different name
                // can be taken off before the new one is written.
                SetCustomProperties(doc, oldAttrName, settingsNew);
                SetToKeywords(doc, settingsOld, settingsNew);
                Classify(doc, settingsOld, settingsNew);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SaveAttributeXml: " + ex.Message);
            }
            finally
            {
                // The collection wrapper is released in finally, so it goes even when a step above
                // throws.
                if (xmlParts != null)
                    Marshal.ReleaseComObject(xmlParts);
            }
        }

        /// <summary>Removes the label: its part, custom properties, keywords entry and stamps.</summary>
        private void DeleteAttributeXml(Workbook doc)
        {
            WriteLog(LogLevel.DEBUG, "DeleteAttributeXml");
            Microsoft.Office.Core.CustomXMLParts xmlParts = null;
            try
            {
                xmlParts = doc.CustomXMLParts;
                Microsoft.Office.Core.CustomXMLPart oldPart = FindAttributePart(xmlParts);
                // A workbook without a label part is left as it is; its custom properties,
                // keywords and stamps are not looked at.
                if (oldPart == null)
                {
                    return;
                }
                // The old settings are read before the part is deleted. The removal steps need the
                // names and texts they hold.
                Settings settingsOld = SettingsFromXML(oldPart.XML);

                UnregisterFromClassifiedDocs(doc);
                oldPart.Delete();

                DeleteCustomProperties(doc, settingsOld.customPropName);
                DeleteFromKeywords(doc, settingsOld);
                Unclassify(doc, settingsOld);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "DeleteAttributeXml: " + ex.Message);
            }
            finally
            {
                if (xmlParts != null)
                    Marshal.ReleaseComObject(xmlParts);
            }
        }

        /// <summary>
        /// Records the workbook (by its IUnknown pointer, which the entry keeps) with the id of its
        /// label part, and hooks the deletion of its parts so that XMLPartBeforeDelete can put the
        /// label back. A workbook without a label part, or already recorded, is not recorded.
        /// </summary>
        private void RegisterInClassifiedDocs(Workbook doc)
        {
            if (doc == null)
                return;

            IntPtr ptr = IntPtr.Zero;
            try
            {
                // GetIUnknownForObject adds a reference. Comparing IUnknown pointers is how COM
                // tells whether two wrappers are the same workbook.
                ptr = Marshal.GetIUnknownForObject(doc);
                lock (mClassifiedDocsLock)
                {
                    foreach (ClassifiedDocumentInfo info in mClassifiedDocs)
                    {
                        if (info.docPtr == ptr)
                            return;
                    }

                    // The collection is kept in the record rather than released, because the
                    // PartBeforeDelete handler is attached to it and has to stay attached.
                    Microsoft.Office.Core.CustomXMLParts xmlParts = doc.CustomXMLParts;
                    Microsoft.Office.Core.CustomXMLPart part = FindAttributePart(xmlParts);
                    if (part == null)
                        return;

                    ClassifiedDocumentInfo doci = new ClassifiedDocumentInfo();
                    doci.docPtr = ptr;
                    doci.xmlParts = xmlParts;
                    doci.xmlPartId = part.Id;
                    xmlParts.PartBeforeDelete += XMLPartBeforeDelete;
                    mClassifiedDocs.Add(doci);

                    // The record now owns the reference, so the pointer is cleared to keep finally
                    // from releasing it. The early returns (already recorded, no label part) still
                    // pass through finally and give the reference back.
                    ptr = IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "RegisterInClassifiedDocs: " + ex.Message);
            }
            finally
            {
                if (ptr != IntPtr.Zero)
                    Marshal.Release(ptr);
            }
        }

        /// <summary>Drops the workbook's record, its delete hook and the reference the record held.</summary>
        private void UnregisterFromClassifiedDocs(Workbook doc)
        {
            if (doc == null)
                return;

            IntPtr id = IntPtr.Zero;
            try
            {
                id = Marshal.GetIUnknownForObject(doc);
                lock (mClassifiedDocsLock)
                {
                    for (int i = 0; i < mClassifiedDocs.Count; i++)
                    {
                        if (id == mClassifiedDocs[i].docPtr)
                        {
                            // The handler is detached before the entry goes, so no later delete on
                            // this workbook reaches XMLPartBeforeDelete.
                            mClassifiedDocs[i].xmlParts.PartBeforeDelete -= XMLPartBeforeDelete;
                            // This releases the reference the record took in
                            // RegisterInClassifiedDocs. The one taken just above is released in
                            // finally, so each call balances its own reference.
                            Marshal.Release(mClassifiedDocs[i].docPtr);
                            mClassifiedDocs.RemoveAt(i);
                            // At most one entry exists per workbook, since
                            // RegisterInClassifiedDocs refuses duplicates, so the search can stop
                            // here.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "UnregisterFromClassifiedDocs: " + ex.Message);
            }
            finally
            {
                if (id != IntPtr.Zero)
                    Marshal.Release(id);
            }
        }
        #endregion

        #region Native calls
        /// <summary>The title of the window in the foreground, or an empty string.</summary>
        private static string GetActiveWindowTitle()
        {
            IntPtr hWnd = GetForegroundWindow();
            if (hWnd == IntPtr.Zero)
                return string.Empty;
            int size = GetWindowTextLength(hWnd);
            // Both a zero length and a failed call come back as 0 or less, and each gives an empty
            // title.
            if (size <= 0)
                return string.Empty;
            // One extra character is reserved for the terminating null, and the buffer's capacity
            // is passed as the count GetWindowText may write.
            StringBuilder builder = new StringBuilder(size + 1);
            GetWindowText(hWnd, builder, builder.Capacity);
            return builder.ToString();
        }

        /// <summary>
        /// Each dialog has a ...64 and a ...32 entry point in the same native library.
        /// CharSet.Unicode passes the strings as UTF-16.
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
        /// The timestamp comes back as a string returned by the native call.
        /// </summary>
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern string GetOSTimestamp64();
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern string GetOSTimestamp32();

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetForegroundWindow(int hWnd);

        /// <summary>
        /// OpenEvent returns IntPtr.Zero on failure. SetLastError lets Marshal.GetLastWin32Error
        /// give the reason.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetEvent(IntPtr hEvent);
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using AddinExpress.MSO;
using AddinExpress.OL;
using Outlook = Microsoft.Office.Interop.Outlook;
using Word = Microsoft.Office.Interop.Word;

namespace CyreVel
{
    /// <summary>
    ///   Add-in Express Add-in Module: its start, the state the other parts share, the command
    ///   handlers the designer wires, the body stamps (footer, watermark, meeting body) and the
    ///   native helper's declarations.
    /// </summary>
    [Guid("4B8D2E17-6A3C-4F59-9E21-7C5D0A3B8F64"), ProgId("CyreVel.AddinModule")]
    public partial class AddinModule : ADXAddinModule
    {
        public AddinModule()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            InitializeComponent();
            // The designer wires the ELVEDOR handlers; SetFunctionality switches from that state.
            mIntegration = INTEGRATION_TYPE.ELVEDOR;
            mInspectorItemEvents = new InspectorItemEventsClass(this);
            mExplorerItemEvents = new ExplorerItemEventsClass(this);
            mItemEventsNordato = new ItemEventsClassNordato(this);
            mAppointmentItemsEvents = new OutlookItemsEventsClass1(this);
            // The resize handlers the designer does not wire (they start mInspectorBeforeSizeTimer).
            this.adxOutlookAppEvents1.InspectorBeforeSize += new ADXOlInspectorBeforeAction_EventHandler(this.adxOutlookAppEvents1_InspectorBeforeSize);
            this.adxOutlookAppEvents1.InspectorBeforeMaximize += new ADXOlInspectorBeforeAction_EventHandler(this.adxOutlookAppEvents1_InspectorBeforeMaximize);
            this.adxOutlookAppEvents1.InspectorBeforeMinimize += new ADXOlInspectorBeforeAction_EventHandler(this.adxOutlookAppEvents1_InspectorBeforeMinimize);
            // Windows Forms timers tick on the thread running the message loop, so these handlers
            // run on the UI thread outside the event that started them.
            mScreenWatermarkTimer.Tick += (s, e) => CheckScreenWatermark();
            mExplorerActivateTimer.Tick += (s, e) => ProcessExplorerActivate();
            mInspectorBeforeSizeTimer.Tick += (s, e) => ShowInspectorFormOnWindowResize();
            mRibbonGroupInspector_PropertyChangingVisibleTimer.Tick += (s, e) => ProcessRibbonGroupInspector_PropertyChangingVisible();
        }

        #region Constants
        // Placeholders of the header, footer, watermark and subject templates in the settings XML.
        internal const string CLASSIFICATION_LABEL = "%CLASSIFICATION_LABEL%";
        internal const string EMAIL_SUBJECT = "%EMAIL_SUBJECT%";
        internal const string USER_NAME = "%USER_NAME%";
        internal const string DOMAIN_OR_COMPUTER = "%DOMAIN_OR_COMPUTER%";
        internal const string COMPUTER_NAME = "%COMPUTER_NAME%";
        internal const string TIMESTAMP = "%TIMESTAMP%";
        internal const string SENDER_EMAIL = "%SENDER_EMAIL%";
        internal const string POLICY = "%POLICY%";

        // Seconds the agent may take before an inspection is given up.
        internal const int MAX_WAIT_TIME = 60;

        // The bookmark that marks where the footer goes in a mail being written.
        private const string FooterBookmarkName = "ELVEDORFooter";
        #endregion

        #region Fields
        /// <summary>
        /// mSettingsLock guards mSettingsRaw, so readers copy what they need while holding it.
        /// </summary>
        internal readonly object mSettingsLock = new object();
        private readonly object mLogFileLocker = new object();

        internal SettingsRaw mSettingsRaw = new SettingsRaw();
        internal ClassificationConfig mClassificationCfg = new ClassificationConfig();
        internal string mClassificationCfgXml = string.Empty;
        internal PaneSettings mPaneSettings = new PaneSettings();
        internal readonly List<string> mMenuItems = new List<string>();
        internal CLASSIFICATION_STATUS mClassificationStatus = CLASSIFICATION_STATUS.OFF;
        internal bool mAdhoc;
        internal LogLevel mLogLevel = LogLevel.INFO | LogLevel.EXCEPTION | LogLevel.EVENT;
        internal bool mNetworkInspection;
        internal bool mSubjectEnabled;
        internal bool mEmailBasedClassificationOnly;
        internal bool mForceCorrectClassification;
        internal bool mInsertBookmark;
        internal bool mDLPScannedHeaderEnabled = true;
        internal bool mItemSendEventIsRunning;
        internal bool mAttachmentAddIsRunning;
        internal bool mShuttingDown;
        internal AttachmentInfo mCachedAttachmentInfo;
        internal ClassificationData mClassDataOfDeclinedAppointment;
        // The internet headers ItemSend writes into the mail (name -> value).
        internal readonly Dictionary<string, string> mInternetHeaders = new Dictionary<string, string>();
        private readonly Languages mLangStrings = new Languages();

        // Set by the meeting-response commands, read (and cleared) by NewInspector.
        private bool mPressedButtonReplyWithMeetingOnExplorer;
        private bool mPressedButtonReplyWithMeetingOnInspector;
        private bool mPressedButtonInvitationEditResponseOnExplorer;
        private bool mPressedButtonInvitationEditResponseOnInspector;

        // The item-event objects: the inspector's and the explorer's item, NORDATO's, and the
        // calendar folder of the right-clicked meeting.
        internal InspectorItemEventsClass mInspectorItemEvents;
        internal ExplorerItemEventsClass mExplorerItemEvents;
        internal ItemEventsClassNordato mItemEventsNordato;
        internal OutlookItemsEventsClass1 mAppointmentItemsEvents;

        // Names: the label's MAPI/user properties and internet headers, the XML root of the label.
        internal string mCustomPropName = "Classification";
        internal string mCustomPropNameAtt = "ClassificationAtt";
        internal string mCustomPropNamePar = "ClassificationPar";
        internal string mInternetHeaderName = "x-elvedor-classification";
        internal string mInternetHeaderNameAtt = "x-elvedor-classification-att";
        private string mAttributeInternal = "ELVEDORClassification";
        internal string mDefaultMenuCaption = "Unclassified";

        // Places: the add-in's folder holds the policy, the agent's requests, the watermark signals,
        // a temporary folder for attachments and the log.
        private string mAddinDllDirectory = Path.GetDirectoryName(typeof(AddinModule).Assembly.Location);
        private string mAddinsRootDirectory;
        private string mConfigFileName = "ClassifierOutlook.cfg";
        private string mRequestsDirectory;
        private string mParcelNamePrefix = "olk_";
        private string mInspectionDirPrefix = "inspection_";
        private string mScreenWatermarkDir;
        private string mScreenWatermarkSignalName;
        private string mPrintWatermarkSignalName;
        internal string mAddinTempFolder;
        private string mLogFileName;

        private uint mServerPort;
        private int mScanningBarDelay = 3;
        private long mTicks;
        private readonly int mSessionId = Process.GetCurrentProcess().SessionId;
        private string mActiveWindowTitle = string.Empty;
        private string mLastScreenWatermarkContent = string.Empty;

        // Screen watermark check, explorer activation, inspector resize and ribbon visibility.
        private readonly System.Windows.Forms.Timer mScreenWatermarkTimer = new System.Windows.Forms.Timer() { Interval = 1000 };
        private readonly System.Windows.Forms.Timer mExplorerActivateTimer = new System.Windows.Forms.Timer() { Interval = 200 };
        internal readonly System.Windows.Forms.Timer mInspectorBeforeSizeTimer = new System.Windows.Forms.Timer() { Interval = 200 };
        private readonly System.Windows.Forms.Timer mRibbonGroupInspector_PropertyChangingVisibleTimer = new System.Windows.Forms.Timer() { Interval = 200 };
        #endregion

        internal Outlook._Application OutlookApp
        {
            get { return HostApplication as Outlook._Application; }
        }

        #region Module events
        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            // The policy, requests and watermark folders all sit under the add-in's own folder.
            mAddinsRootDirectory = mAddinDllDirectory;
            mRequestsDirectory = Path.Combine(mAddinsRootDirectory, "Requests");
            mScreenWatermarkDir = Path.Combine(mAddinsRootDirectory, "Watermark");
            mScreenWatermarkSignalName = Path.Combine(mScreenWatermarkDir, "ScreenWatermark.signal");
            mPrintWatermarkSignalName = Path.Combine(mScreenWatermarkDir, "PrintWatermark.signal");
            mAddinTempFolder = Path.Combine(Path.GetTempPath(), "CyreVel");
            // CreateDirectory does nothing when the folder already exists, so a restart is fine.
            Directory.CreateDirectory(mAddinTempFolder);
            mLogFileName = Path.Combine(mAddinDllDirectory, "CyreVel.log");
            WriteLog(LogLevel.INFO, "AddinInitialize: " + AddinName);
            // The service point setup runs during initialization, before any of the watermark
            // posts.
            SetupServicePointManager();
        }

        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "AddinStartupComplete");
            // DefineLanguage runs before ApplySettings here. It also runs from
            // OnRibbonBeforeCreate, so it must tolerate being called more than once.
            DefineLanguage();
            ApplySettings();
        }

        private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
        {
            WriteLog(LogLevel.INFO, "AddinBeginShutdown");
            // Both this and Quit set the flag and stop the screen-watermark timer, because either
            // may come first.
            mShuttingDown = true;
            mScreenWatermarkTimer.Stop();
        }

        private void AddinModule_AddinFinalize(object sender, EventArgs e)
        {
            WriteLog(LogLevel.INFO, "AddinFinalize");
            mExplorerActivateTimer.Stop();
            mInspectorBeforeSizeTimer.Stop();
            mRibbonGroupInspector_PropertyChangingVisibleTimer.Stop();
            // Only connected event objects are disconnected, so finalizing after a partial setup
            // does not fail.
            if (mInspectorItemEvents.IsConnected) mInspectorItemEvents.RemoveConnection();
            if (mExplorerItemEvents.IsConnected) mExplorerItemEvents.RemoveConnection();
            if (mItemEventsNordato.IsConnected) mItemEventsNordato.RemoveConnection();
            if (mAppointmentItemsEvents.IsConnected) mAppointmentItemsEvents.RemoveConnection();
        }

        private void AddinModule_OnError(object sender, ADXErrorEventArgs e)
        {
            WriteLog(LogLevel.EXCEPTION, "OnError: " + e.ADXError.Message);
            // Marking the error handled means it is only logged.
            e.Handled = true;
        }

        private void AddinModule_OnSendMessage(object sender, ADXSendMessageEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "OnSendMessage: " + e.Message);
        }

        private void AddinModule_OnRibbonBeforeCreate(object sender, string ribbonId)
        {
            WriteLog(LogLevel.DEBUG, "OnRibbonBeforeCreate: " + ribbonId);
            DefineLanguage();
        }

        private void adxOutlookAppEvents1_Startup(object sender, EventArgs e)
        {
            WriteLog(LogLevel.INFO, "Outlook Startup");
        }

        private void adxOutlookAppEvents1_Quit(object sender, EventArgs e)
        {
            WriteLog(LogLevel.INFO, "Outlook Quit");
            mShuttingDown = true;
            mScreenWatermarkTimer.Stop();
        }

        private void adxOlFormsManager1_OnError(object sender, ADXOlErrorEventArgs args)
        {
            WriteLog(LogLevel.EXCEPTION, "FormsManager: " + args.ADXError.Message);
            // As with the module's errors, form errors are only logged.
            args.Handled = true;
        }
        #endregion

        #region Print
        private void adxRibbonCommand_FilePrint_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FilePrint");
            PrintWatermark(control.Context);
        }

        private void adxRibbonCommand_FilePrintQuick_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FilePrintQuick");
            PrintWatermark(control.Context);
        }

        /// <summary>
        /// Posts the label of the item being printed (the inspector's item, else the explorer's
        /// selected one) to the print-watermark endpoint when the print-watermark signal file exists.
        /// </summary>
        private void PrintWatermark(object context)
        {
            object item = null;
            try
            {
                Directory.CreateDirectory(mScreenWatermarkDir);
                // The signal file's presence is the only switch for the print watermark. Without
                // it nothing is read from the item and nothing is posted.
                if (!File.Exists(mPrintWatermarkSignalName))
                    return;
                if (context is Outlook.Inspector)
                    item = (context as Outlook.Inspector).CurrentItem;
                else
                {
                    // With no explorer context (for example a command outside the explorer) the
                    // active explorer's selection is used. Outlook collections are 1-based.
                    Outlook.Explorer explorer = context as Outlook.Explorer ?? OutlookApp.ActiveExplorer();
                    Outlook.Selection selection = explorer.Selection;
                    if (selection.Count > 0)
                        item = selection[1];
                }
                if (item == null)
                    return;

                string labelTextToShow = string.Empty;
                string dependentLabelTextToShow = string.Empty;
                if (mIntegration == INTEGRATION_TYPE.ELVEDOR)
                {
                    bool sent = (item is Outlook.MailItem && (item as Outlook.MailItem).Sent) || (item is Outlook.MeetingItem && (item as Outlook.MeetingItem).Sent);
                    // A sent item's label is read from its internet headers, and an item still
                    // being written is read from its label property.
                    ClassificationData cd = sent ? GetClassificationAsInternetHeader(item) : GetClassification(item);
                    if (cd != null)
                    {
                        ClassificationValue cv = GetClassificationValueData(cd.labelValue);
                        // When the value has no display text, the raw label value is printed.
                        labelTextToShow = cv.text.Length > 0 ? cv.text : cd.labelValue;
                    }
                }
                else if (mIntegration == INTEGRATION_TYPE.NORDATO)
                {
                    GetNordatoLabelsForWatermark(GetNordatoInternetHeader(item), ref labelTextToShow, ref dependentLabelTextToShow);
                }
                else if (mIntegration == INTEGRATION_TYPE.MSIP)
                {
                    ClassificationValue cv = MSIPLabelFromInternetHeader(GetMSIPInternetHeader(item));
                    if (cv != null)
                        labelTextToShow = cv.name;
                }
                string json = CreateJSONContent(labelTextToShow, dependentLabelTextToShow);
                WriteLog(LogLevel.DEBUG, "Print: parcel content: " + json);
                PostPrintWatermarkInfo(json);
            }
            catch (Exception ex)
            {
                // Printing goes on even if the label lookup or the post fails, because the handler
                // does not cancel the command.
                WriteLog(LogLevel.EXCEPTION, "PrintWatermark: " + ex.Message);
            }
        }
        #endregion

        #region Meeting-response commands
        // Each command only records which button started the response; NewInspector then copies
        // the label of the item the response was started from.
        private void adxRibbonCommand_ReplyWithMeetingOnExplorer_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            mPressedButtonReplyWithMeetingOnExplorer = true;
        }

        private void adxRibbonCommand_ReplyWithMeetingOnInspector_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            mPressedButtonReplyWithMeetingOnInspector = true;
        }

        private void adxRibbonCommand_AcceptInvitationEditResponseOnExplorer_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            mPressedButtonInvitationEditResponseOnExplorer = true;
        }

        private void adxRibbonCommand_DeclineInvitationEditResponseOnExplorer_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            mPressedButtonInvitationEditResponseOnExplorer = true;
        }

        private void adxRibbonCommand_TentativeInvitationEditResponseOnExplorer_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            mPressedButtonInvitationEditResponseOnExplorer = true;
        }

        private void adxRibbonCommand_TentativeProposeNewTimeOnExplorer_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            mPressedButtonInvitationEditResponseOnExplorer = true;
        }

        private void adxRibbonCommand_DeclineAndProposeNewTimeOnExplorer_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            mPressedButtonInvitationEditResponseOnExplorer = true;
        }

        private void adxRibbonCommand_AcceptInvitationEditResponseOnInspector_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            mPressedButtonInvitationEditResponseOnInspector = true;
        }

        private void adxRibbonCommand_DeclineInvitationEditResponseOnInspector_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            mPressedButtonInvitationEditResponseOnInspector = true;
        }

        private void adxRibbonCommand_TentativeInvitationEditResponseOnInspector_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            mPressedButtonInvitationEditResponseOnInspector = true;
        }

        private void adxRibbonCommand_TentativeProposeNewTimeOnInspector_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            mPressedButtonInvitationEditResponseOnInspector = true;
        }

        private void adxRibbonCommand_DeclineAndProposeNewTimeOnInspector_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            mPressedButtonInvitationEditResponseOnInspector = true;
        }
        #endregion

        internal void WriteLog(LogLevel level, string data)
        {
            // mLogLevel is a flag set; a message is written only when its level bit is enabled.
            if ((mLogLevel & level) == 0)
                return;
            // The lock serializes appends from different threads into the one file.
            lock (mLogFileLocker)
            {
                try
                {
                    // Before AddinInitialize sets mLogFileName, messages still go to the same
                    // default file beside the DLL.
                    using (StreamWriter sw = File.AppendText(mLogFileName ?? Path.Combine(mAddinDllDirectory, "CyreVel.log")))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + " " + level.ToString() + " " + data);
                    }
                }
                catch (Exception) { }
            }
        }

        #region Body stamps
        /// <summary>
        /// Stamps the watermark (when enabled) into an item that gets no label stamp: its text
        /// takes the given label (ELVEDOR, MSIP) or the NORDATO header's labels.
        /// </summary>
        internal void AddWatermark(object item, string label, INTEGRATION_TYPE integration, ref RecipientsInfo recipientsInfo)
        {
            WatermarkSettings watermark;
            string computerName, userName;
            lock (mSettingsLock)
            {
                // The watermark settings are cloned under the lock, so filling in the template
                // below never writes to the shared settings. The lock is also not held across the
                // COM calls.
                watermark = mSettingsRaw.watermark.Clone();
                computerName = mSettingsRaw.computerName;
                userName = mSettingsRaw.userName;
            }
            if (!watermark.enabled)
                return;

            string labelText = label;
            if (integration == INTEGRATION_TYPE.NORDATO)
            {
                string dependent = string.Empty;
                labelText = string.Empty;
                GetNordatoLabelsForWatermark(label, ref labelText, ref dependent);
            }
            if (recipientsInfo == null)
                GetRecipientsInfo(item, ref recipientsInfo);

            string domain, user;
            SplitUsernameIntoDomainAndUser(userName, out domain, out user);
            string text = watermark.text_raw;
            text = text.Replace(DOMAIN_OR_COMPUTER, domain);
            text = text.Replace(USER_NAME, user);
            text = text.Replace(COMPUTER_NAME, computerName);
            text = text.Replace(TIMESTAMP, GetOSTimestamp());
            text = text.Replace(CLASSIFICATION_LABEL, labelText ?? string.Empty);
            text = text.Replace(SENDER_EMAIL, recipientsInfo.FROM.emailAddress);
            // A template that fills in to nothing stamps nothing, and the body is not touched.
            if (text.Length == 0)
                return;
            watermark.text = text;

            Outlook.Inspector inspector = null;
            Word.Document doc = null;
            try
            {
                Outlook.OlBodyFormat bodyFormat;
                if (item is Outlook.MailItem)
                {
                    bodyFormat = (item as Outlook.MailItem).BodyFormat;
                    (item as Outlook.MailItem).Display();
                    inspector = (item as Outlook.MailItem).GetInspector;
                }
                else if (item is Outlook.MeetingItem)
                {
                    bodyFormat = (item as Outlook.MeetingItem).BodyFormat;
                    inspector = (item as Outlook.MeetingItem).GetInspector;
                }
                else if (item is Outlook.AppointmentItem)
                {
                    bodyFormat = (item as Outlook.AppointmentItem).BodyFormat;
                    inspector = (item as Outlook.AppointmentItem).GetInspector;
                }
                else
                    return;
                // As in EmbedIntoBody, plain text takes no watermark.
                if (bodyFormat != Outlook.OlBodyFormat.olFormatHTML && bodyFormat != Outlook.OlBodyFormat.olFormatRichText)
                    return;
                doc = inspector.WordEditor as Word.Document;
                EmbedWatermark(doc, watermark);
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "AddWatermark: " + e.Message);
            }
            finally
            {
                // The document is released before the inspector it came from.
                if (doc != null)
                    Marshal.ReleaseComObject(doc);
                if (inspector != null)
                    Marshal.ReleaseComObject(inspector);
            }
        }

        /// <summary>
        /// Writes the footer runs, placeholders filled in, where the footer bookmark stands (the end
        /// of the text being written, above a quoted original), else at the end of the body.
        /// </summary>
        internal void EmbedFooter(Word.Document doc, Outlook.OlBodyFormat bodyFormat, Settings settings, string policy, RecipientsInfo recipientsInfo)
        {
            Word.Range range = null;
            Word.Font font = null;
            // The stage is logged with the exception: 0 building the text, 1 finding the position,
            // 2 inserting, 3 formatting.
            int step = 0;
            try
            {
                // The runs are passed by ref, so the placeholder loop below fills in the runs this
                // call returns.
                SplitRunsByColor(ref settings.footer.runs, settings.propValueColor);

                string footer = string.Empty;
                foreach (var run in settings.footer.runs)
                {
                    // "\v" is Word's manual line break. It keeps a multi-line run inside one
                    // paragraph, and replacing one character with one character leaves the run
                    // lengths used for formatting below unchanged.
                    run.text_raw = run.text_raw.Replace("\n", "\v");
                    run.text_raw = run.text_raw.Replace(CLASSIFICATION_LABEL, settings.propValueText);
                    run.text_raw = run.text_raw.Replace(POLICY, policy);
                    run.text_raw = run.text_raw.Replace(DOMAIN_OR_COMPUTER, settings.domain);
                    run.text_raw = run.text_raw.Replace(USER_NAME, settings.user);
                    run.text_raw = run.text_raw.Replace(COMPUTER_NAME, settings.computerName);
                    run.text_raw = run.text_raw.Replace(TIMESTAMP, settings.timestamp);
                    run.text_raw = run.text_raw.Replace(SENDER_EMAIL, recipientsInfo.FROM.emailAddress);
                    footer += run.text_raw;
                }

                step = 1;
                int pos;
                if (doc.Bookmarks.Exists(FooterBookmarkName))
                    pos = doc.Bookmarks[FooterBookmarkName].Range.Start;
                else
                    pos = doc.Content.End - 1;
                step = 2;
                object start = pos, end = pos;
                range = doc.Range(ref start, ref end);
                // Two paragraph marks split the footer from the text above it.
                footer = "\r\r" + footer + (pos < doc.Content.End - 1 ? "\r" : string.Empty);
                range.Text = footer;
                // Plain text takes the footer text but no fonts or alignment.
                if (bodyFormat != Outlook.OlBodyFormat.olFormatPlain)
                {
                    step = 3;
                    // The footer text went in after two paragraph marks, so the first run starts
                    // two characters past the insertion point. Setting Text on the collapsed range
                    // widened it to the inserted text, so range.Start is still pos. With runs
                    // "Label: " (7) and "SECRET" (6), they are formatted over Start+2..Start+9 and
                    // Start+9..Start+15.
                    int runPos = range.Start + 2;
                    foreach (var run in settings.footer.runs)
                    {
                        range.SetRange(runPos, runPos + run.text_raw.Length);
                        font = range.Font;
                        font.Name = run.fontName;
                        font.Size = run.fontSize;
                        font.Color = (Word.WdColor)run.fontColor;
                        font.Bold = run.bold ? 1 : 0;
                        font.Italic = run.italic ? 1 : 0;
                        font.Underline = run.underline ? Word.WdUnderline.wdUnderlineSingle : Word.WdUnderline.wdUnderlineNone;
                        // Each run's Font object is released as soon as it has been used. It is
                        // set to null so the finally block does not release it a second time.
                        Marshal.ReleaseComObject(font);
                        font = null;
                        runPos += run.text_raw.Length;
                    }
                    // After the loop the range holds the last run. It is stretched to runPos so
                    // the alignment covers every paragraph the range touches.
                    range.SetRange(range.Start, runPos);
                    range.ParagraphFormat.Alignment = settings.footer.alignment;
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "EmbedFooter: " + e.Message + ", stage = " + step.ToString());
            }
            finally
            {
                if (font != null)
                    Marshal.ReleaseComObject(font);
                if (range != null)
                    Marshal.ReleaseComObject(range);
            }
        }

        /// <summary>
        /// A mail body has no page background, so the watermark text is written as the body's last
        /// paragraph in the watermark's font, size and color.
        /// </summary>
        internal void EmbedWatermark(Word.Document doc, WatermarkSettings watermark)
        {
            Word.Range range = null;
            Word.Font font = null;
            try
            {
                int pos = doc.Content.End - 1;
                object start = pos, end = pos;
                range = doc.Range(ref start, ref end);
                range.Text = "\r" + watermark.text;
                // pos + 1 skips the paragraph mark written first. With End = 120 and text
                // "CONFIDENTIAL", the text spans 120..132 and only that span gets the watermark
                // font.
                range.SetRange(pos + 1, pos + 1 + watermark.text.Length);
                font = range.Font;
                font.Name = watermark.fontName;
                font.Size = watermark.fontSize;
                font.Color = (Word.WdColor)watermark.fontColor;
                font.Bold = watermark.bold == Microsoft.Office.Core.MsoTriState.msoTrue ? 1 : 0;
                font.Italic = watermark.italic == Microsoft.Office.Core.MsoTriState.msoTrue ? 1 : 0;
                range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "EmbedWatermark: " + e.Message);
            }
            finally
            {
                if (font != null)
                    Marshal.ReleaseComObject(font);
                if (range != null)
                    Marshal.ReleaseComObject(range);
            }
        }

        /// <summary>
        /// Meeting and appointment version of the mail stamp in EmbedIntoBody: the same header,
        /// footer and watermark written through the item's inspector.
        /// </summary>
        private void EmbedIntoBody_MeetingOrAppointment(object item, Settings settings, string classificationLevel, string policy, RecipientsInfo recipientsInfo)
        {
            Outlook.Inspector inspector = null;
            Word.Document doc = null;
            Outlook.OlBodyFormat bodyFormat;
            try
            {
                if (item is Outlook.MeetingItem)
                {
                    bodyFormat = (item as Outlook.MeetingItem).BodyFormat;
                    inspector = (item as Outlook.MeetingItem).GetInspector;
                }
                else
                {
                    bodyFormat = (item as Outlook.AppointmentItem).BodyFormat;
                    inspector = (item as Outlook.AppointmentItem).GetInspector;
                }
                doc = inspector.WordEditor as Word.Document;
                // The protection is removed without a password so the stamps can be written. A
                // password-protected body throws here, and the exception is logged, not stamped
                // around.
                if (doc.ProtectionType != Word.WdProtectionType.wdNoProtection)
                {
                    object missing = Type.Missing;
                    doc.Unprotect(ref missing);
                }

                if (settings.header.enabled)
                    EmbedHeader(doc, bodyFormat, settings, policy, recipientsInfo);

                if (settings.footer.enabled)
                    EmbedFooter(doc, bodyFormat, settings, policy, recipientsInfo);

                // Plain text takes no watermark, the same rule as in AddWatermark.
                if (settings.watermark.enabled && (bodyFormat == Outlook.OlBodyFormat.olFormatHTML || bodyFormat == Outlook.OlBodyFormat.olFormatRichText))
                {
                    string text = settings.watermark.text_raw;
                    text = text.Replace(DOMAIN_OR_COMPUTER, settings.domain);
                    text = text.Replace(USER_NAME, settings.user);
                    text = text.Replace(COMPUTER_NAME, settings.computerName);
                    text = text.Replace(TIMESTAMP, settings.timestamp);
                    text = text.Replace(CLASSIFICATION_LABEL, settings.propValueText);
                    text = text.Replace(SENDER_EMAIL, recipientsInfo.FROM.emailAddress);
                    if (text.Length > 0)
                    {
                        // Only text is overwritten. text_raw keeps the placeholders, so the
                        // template can be filled again for the next item.
                        settings.watermark.text = text;
                        EmbedWatermark(doc, settings.watermark);
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "EmbedIntoBody_MeetingOrAppointment: " + e.Message);
            }
            finally
            {
                if (doc != null)
                    Marshal.ReleaseComObject(doc);
                if (inspector != null)
                    Marshal.ReleaseComObject(inspector);
            }
        }

        /// <summary>
        /// Marks where the footer goes: the insertion point of a new mail or response (its start,
        /// above any quoted original; for an inline response too), unless the mark is already there.
        /// </summary>
        private void InsertBookmark(Word.Document doc, bool inlineResponse)
        {
            try
            {
                // An existing mark is left where it is, so calling this again on the same body
                // never moves the footer position.
                if (doc == null || doc.Bookmarks.Exists(FooterBookmarkName))
                    return;
                string text = doc.Content.Text;
                // The footer mark goes on the first of the two paragraph marks before the
                // separator, so the footer ends the typed text above the quoted original. Without
                // a separator it goes before the final paragraph mark.
                int pos = text.IndexOf("\r\r-----Original Message-----", StringComparison.Ordinal);
                if (pos < 0)
                    pos = doc.Content.End - 1;
                object start = pos, end = pos;
                doc.Bookmarks.Add(FooterBookmarkName, doc.Range(ref start, ref end));
                WriteLog(LogLevel.DEBUG, "InsertBookmark: at " + pos + (inlineResponse ? " (inline response)" : string.Empty));
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "InsertBookmark: " + e.Message);
            }
        }

        /// <summary>Removes the footer mark from the item's body once the stamps are in.</summary>
        private void DeleteBookmark(object item)
        {
            Outlook.Inspector inspector = null;
            Word.Document doc = null;
            try
            {
                if (item is Outlook.MailItem)
                    inspector = (item as Outlook.MailItem).GetInspector;
                else if (item is Outlook.MeetingItem)
                    inspector = (item as Outlook.MeetingItem).GetInspector;
                else
                    return;
                doc = inspector.WordEditor as Word.Document;
                if (doc.Bookmarks.Exists(FooterBookmarkName))
                    doc.Bookmarks[FooterBookmarkName].Delete();
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "DeleteBookmark: " + e.Message);
            }
            finally
            {
                if (doc != null)
                    Marshal.ReleaseComObject(doc);
                if (inspector != null)
                    Marshal.ReleaseComObject(inspector);
            }
        }
        #endregion

        /// <summary>
        /// Deletes an inspection's request file and its working directory (copies of the body and
        /// attachments); a missing file or directory is not an error.
        /// </summary>
        private void CleanUpRequest(string requestDirectory, string requestFile)
        {
            try
            {
                // The file and the directory are deleted in separate try blocks, so a failed file
                // delete still lets the directory go.
                if (!string.IsNullOrEmpty(requestFile) && File.Exists(requestFile))
                    File.Delete(requestFile);
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "CleanUpRequest-1: " + e.Message);
            }
            try
            {
                if (!string.IsNullOrEmpty(requestDirectory) && Directory.Exists(requestDirectory))
                    Directory.Delete(requestDirectory, true);
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "CleanUpRequest-2: " + e.Message);
            }
        }

        internal void ShowMislabeledPopup(string fileName, string mislabelReason)
        {
            // Placeholder/value pairs, each item followed by NUL. The marshaler appends the final
            // terminator, so the native side sees a double NUL closing the list. A NUL inside the
            // file name or reason would shift every pair after it.
            string patterns =
                "%FILE%" + "\0" +
                fileName + "\0" +
                "%MISLABEL_REASON%" + "\0" +
                mislabelReason + "\0";

            // An 8-byte pointer means a 64-bit process, so the 64-bit entry point of the helper is
            // called.
            if (IntPtr.Size == 8)
                MislabeledMessageBox64(patterns);
            else
                MislabeledMessageBox32(patterns);
        }

        /// <summary>True when the explorer shows the Outbox (whose entry ID the store names).</summary>
        internal bool IsOutboxCurrentFolder(Outlook.Explorer explorer)
        {
            try
            {
                Outlook.MAPIFolder folder = explorer.CurrentFolder;
                string PR_IPM_OUTBOX_ENTRYID = "http://schemas.microsoft.com/mapi/proptag/0x35E20102";
                object binResult = folder.Store.PropertyAccessor.GetProperty(PR_IPM_OUTBOX_ENTRYID);
                // The store names the Outbox by a binary entry ID. BinaryToString turns it into
                // the same hex form as EntryID so the two strings can be compared. Any failure
                // counts as "not the Outbox".
                return folder.EntryID == folder.Store.PropertyAccessor.BinaryToString(binResult);
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "IsOutboxCurrentFolder: " + e.Message);
                return false;
            }
        }

        private string GetActiveWindowTitle(out IntPtr windowHandle)
        {
            windowHandle = GetForegroundWindow();
            if (windowHandle == IntPtr.Zero)
                return string.Empty;
            StringBuilder title = new StringBuilder(512);
            // Titles longer than the 512-character buffer are cut short. A zero return (no title
            // or failure) gives an empty string.
            return GetWindowText(windowHandle, title, title.Capacity) > 0 ? title.ToString() : string.Empty;
        }

        /// <summary>
        /// The inspector's window handle: the foreground window when its title starts with the
        /// inspector's caption (Outlook titles an inspector "caption - ..."), else zero.
        /// </summary>
        private IntPtr GetOutlookWindowHandle(Outlook.Inspector inspector)
        {
            if (inspector == null)
                return IntPtr.Zero;
            IntPtr windowHandle;
            string title = GetActiveWindowTitle(out windowHandle);
            string caption = inspector.Caption;
            // The foreground window is used only when its title starts with this inspector's
            // caption. If another window is in front, zero is returned.
            return !string.IsNullOrEmpty(caption) && title.StartsWith(caption) ? windowHandle : IntPtr.Zero;
        }

        /// <summary>
        /// Uses the helper that matches the process bitness. If it fails or returns nothing, the
        /// local time is formatted with the installed UI culture.
        /// </summary>
        private string GetOSTimestamp()
        {
            string timestamp = null;
            try
            {
                // A helper that throws is logged, and a helper that returns null or empty falls
                // through to the managed format below.
                timestamp = IntPtr.Size == 8 ? GetOSTimestamp64() : GetOSTimestamp32();
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "GetOSTimestamp: " + e.Message);
            }
            if (string.IsNullOrEmpty(timestamp))
                timestamp = DateTime.Now.ToString(System.Globalization.CultureInfo.InstalledUICulture);
            return timestamp;
        }

        #region Native dialog helper and Win32
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        internal static extern int SelectEmailClassification(string list);

        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern bool IsAttachmentSupportedAndClassified(string path, string cfgXml, out string label);

        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern bool IsOPCMislabeled(string path, string cfgXml, out string reason);

        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern bool IsCompoundMislabeled(string path, string cfgXml, out string reason);

        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern void MislabeledMessageBox64(string patterns);
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern void MislabeledMessageBox32(string patterns);

        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern string GetOSTimestamp64();
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern string GetOSTimestamp32();

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

        #endregion
    }
}

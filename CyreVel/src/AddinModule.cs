/*
 * Keeps an Outlook add-in's classification features in step with a binary settings file and
 * reports the label of the open item for an on-screen watermark. ApplySettings reads the
 * length-prefixed file and parses its fixed fields and two XML blocks. Under mSettingsLock it
 * swaps in the integration type, classification configuration and settings, then shows or hides
 * the ribbon groups and form regions and starts or stops mScreenWatermarkTimer.
 * CheckScreenWatermark stops that timer on entry and restarts it only at the end. In between,
 * while a signal file exists, it reads the label of the item in the foreground inspector, builds
 * JSON with CreateJSONContent and posts it only when it differs from the last post.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using AddinExpress.OL;
using Microsoft.Office.Interop.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.IO;
using AxHost = System.Windows.Forms.AxHost;
using System.Security.Cryptography;
using ELVEDORCommon;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ELVEDORSharedMemory;

namespace CyreVel
{
    /// <summary>
    ///   Represents the Add-in Express add-in module class.
    /// </summary>
    public partial class AddinModule : ADXAddinModule
    {
        #region Auto integration

        #region Integration named events and memory mapped files

        /// <summary>
        /// Computes the watermark text for the foreground Outlook window and posts it when it
        /// changes. sendContent stays empty when the foreground window is not the active inspector
        /// or the item is not a mail, meeting or appointment, so moving to another window posts an
        /// empty string once.
        /// </summary>
        private void CheckScreenWatermark()
        {
            // Stopped for the whole run; the block at the end restarts it only when integration is
            // neither DISABLED nor UNDEFINED and no shutdown is under way.
            mScreenWatermarkTimer.Stop();
            try
            {
                // create the directory, if it doesn't exist
                Directory.CreateDirectory(mScreenWatermarkDir);
                // Only the presence of this file is checked: while it is missing, no label is
                // computed, nothing is posted and mLastScreenWatermarkContent keeps its value.
                if (File.Exists(mScreenWatermarkSignalName))
                {
                    String sendContent = string.Empty;

                    String activeWindowTitle = string.Empty;
                    IntPtr windowHandle = IntPtr.Zero;
                    // A failure here is only logged; windowHandle then stays IntPtr.Zero, the
                    // inspector lookup is skipped and an empty string is what gets compared and
                    // possibly posted.
                    try
                    {
                        activeWindowTitle = GetActiveWindowTitle(out windowHandle);
                    }
                    catch (System.Exception e)
                    {
                        WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-1: " + e.Message);
                    }

                    // The title is logged only when it changes, so a window that stays in front is
                    // not logged again at every run.
                    if (activeWindowTitle != mActiveWindowTitle)
                    {
                        mActiveWindowTitle = activeWindowTitle;
                        WriteLog(LogLevel.DEBUG, "ActiveWindowTitle: " + activeWindowTitle);
                    }

                    if (windowHandle != System.IntPtr.Zero)
                    {
                        Microsoft.Office.Interop.Outlook.Inspector inspector = null;
                        object item = null;
                        try
                        {
                            inspector = this.OutlookApp.ActiveInspector();
                            // Reacts only when the foreground window is the active inspector
                            // itself; an explorer or another application in front leaves
                            // sendContent empty.
                            if (GetOutlookWindowHandle(inspector) == windowHandle)
                            {
                                item = inspector.CurrentItem;
                                if (item is Outlook.MailItem)
                                {
                                    String labelTextToShow = string.Empty;
                                    String dependentLabelTextToShow = string.Empty;
                                    // For ELVEDOR a sent mail is read from its internet header and
                                    // an unsent one through GetClassification, since the two are
                                    // stored differently.
                                    if (mIntegration == INTEGRATION_TYPE.ELVEDOR)
                                    {
                                        ClassificationData cd = null;

                                        Outlook.MailItem mailItem = (item as Outlook.MailItem);
                                        if (mailItem.Sent)
                                        {
                                            cd = GetClassificationAsInternetHeader(item as Outlook.MailItem);
                                        }
                                        else
                                            cd = GetClassification(item as Outlook.MailItem);



                                        if (cd != null)
                                        {
                                            ClassificationValue cv = this.GetClassificationValueData(cd.labelValue);
                                            // Maps the stored value to its display text; if that
                                            // text is empty, the raw value is shown, so a
                                            // labelValue X with cv.text "" shows X.
                                            labelTextToShow = cv.text.Length > 0 ? cv.text : cd.labelValue;
                                        }
                                    }
                                    else if (mIntegration == INTEGRATION_TYPE.NORDATO)
                                    {
                                        // NORDATO is the only integration that can fill
                                        // dependentLabelTextToShow, from the same header text as
                                        // the main label.
                                        String ih = GetNordatoInternetHeader(item as Outlook.MailItem);
                                        GetNordatoLabelsForWatermark(ih, ref labelTextToShow, ref dependentLabelTextToShow);
                                    }
                                    else if (mIntegration == INTEGRATION_TYPE.MSIP)
                                    {
                                        // For MSIP the label name comes from the header; a null
                                        // result leaves the label empty, which still yields
                                        // {"labelText":""} rather than an empty string.
                                        String ih = GetMSIPInternetHeader(item as Outlook.MailItem);
                                        ClassificationValue cv = MSIPLabelFromInternetHeader(ih);
                                        if (cv != null)
                                        {
                                            labelTextToShow = cv.name;
                                        }

                                    }
                                    // Any mail reaching this line yields JSON, even with an empty
                                    // label, so a mail without a label posts different content
                                    // from a non-Outlook window.
                                    sendContent = CreateJSONContent(labelTextToShow, dependentLabelTextToShow);
                                }
                                else if (item is Outlook.MeetingItem)
                                {

                                    String labelTextToShow = string.Empty;
                                    String dependentLabelTextToShow = string.Empty;
                                    if (mIntegration == INTEGRATION_TYPE.ELVEDOR)
                                    {
                                        ClassificationData cd = null;

                                        Outlook.MeetingItem meetingItem = (item as Outlook.MeetingItem);
                                        if (meetingItem.Sent)
                                        {
                                            cd = GetClassificationAsInternetHeader(item as Outlook.MeetingItem);
                                        }
                                        else
                                            cd = GetClassification(item as MeetingItem);

                                        if (cd != null)
                                        {
                                            // Unlike the mail branch, the raw labelValue is used
                                            // here without mapping through
                                            // GetClassificationValueData.
                                            labelTextToShow = cd.labelValue;
                                        }
                                    }
                                    else if (mIntegration == INTEGRATION_TYPE.NORDATO)
                                    {
                                        String ih = GetNordatoInternetHeader(item as MeetingItem);
                                        GetNordatoLabelsForWatermark(ih, ref labelTextToShow, ref dependentLabelTextToShow);
                                    }
                                    else if (mIntegration == INTEGRATION_TYPE.MSIP)
                                    {
                                        String ih = GetMSIPInternetHeader(item as Outlook.MeetingItem);
                                        ClassificationValue cv = MSIPLabelFromInternetHeader(ih);
                                        if (cv != null)
                                        {
                                            labelTextToShow = cv.name;
                                        }

                                    }
                                    sendContent = CreateJSONContent(labelTextToShow, dependentLabelTextToShow);
                                }
                                else if (item is Outlook.AppointmentItem)
                                {
                                    sendContent = (item as Outlook.AppointmentItem).Subject;
                                    String labelTextToShow = string.Empty;
                                    String dependentLabelTextToShow = string.Empty;
                                    // Appointments are labelled only for ELVEDOR and only through
                                    // GetClassification; every other integration posts an empty
                                    // labelText for them.
                                    if (mIntegration == INTEGRATION_TYPE.ELVEDOR)
                                    {
                                        ClassificationData cd = GetClassification(item as AppointmentItem);
                                        if (cd != null)
                                        {
                                            labelTextToShow = cd.labelValue;
                                        }
                                    }
                                    sendContent = CreateJSONContent(labelTextToShow, dependentLabelTextToShow);
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-0: " + e.Message);
                        }
                        finally
                        {
                            // The item and inspector are COM objects and are released here even
                            // when an exception was thrown inside the try block.
                            if (item != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(item);
                            }
                            if (inspector != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(inspector);
                            }
                        }
                    }

                    // During shutdown nothing is posted and mLastScreenWatermarkContent is left as
                    // it was.
                    if (!mShuttingDown)
                    {
                        // Posting only on change keeps repeated runs on the same item silent;
                        // moving to another item with the same label also posts nothing.
                        if (mLastScreenWatermarkContent != sendContent)
                        {
                            WriteLog(LogLevel.DEBUG, "Sending WM content: " + sendContent);
                            this.PostActiveWindowInfo(sendContent);
                            mLastScreenWatermarkContent = sendContent;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Content built in this method is either empty or starts with a brace, so this
                // marker never matches it and the next successful run posts again.
                mLastScreenWatermarkContent = "FailedToWrite";
                WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-0: " + e.Message);
            }

            // UNDEFINED is what ApplySettings sets after a failed load, so after such a failure
            // the timer stays stopped until settings are applied again.
            if (mIntegration != INTEGRATION_TYPE.DISABLED && mIntegration != INTEGRATION_TYPE.UNDEFINED && !mShuttingDown)
            {
                mScreenWatermarkTimer.Start();
            }
            else
            {
                // Like FailedToWrite, this marker cannot equal built content, so the first run
                // after ApplySettings restarts the timer posts afresh.
                mLastScreenWatermarkContent = "shuttingDownOrStatusOFF";
            }
        }


        /// <summary>
        /// Builds the JSON posted for the watermark. Backslashes and double quotes are escaped: a
        /// label A\B gives {"labelText":"A\\B"}. The dependentLabelText key is added only when that
        /// text is non-empty.
        /// </summary>
        private string CreateJSONContent(String labelTextToShow, String dependentLabelTextToShow)
        {
            // Backslashes must be escaped before quotes: for the label a"b this order gives a\"b,
            // while the other order gives a\\"b, which ends the JSON string at the quote.
            String jsonContent = "{\"labelText\":\"" + labelTextToShow.Replace(@"\", @"\\").Replace("\"", "\\\"") + "\"";
            if (dependentLabelTextToShow.Length > 0)
                jsonContent += ",\"dependentLabelText\":\"" + dependentLabelTextToShow.Replace(@"\", @"\\").Replace("\"", "\\\"") + "\"";

            jsonContent += "}";

            return jsonContent;
        }


        #endregion

        /// <summary>
        /// Loads the settings file and applies it to the add-in's state and UI. On success all
        /// shared settings are swapped under mSettingsLock; if no attempt succeeds, the add-in
        /// falls back to no integration, classification off, ribbon groups hidden and the watermark
        /// timer stopped.
        /// </summary>
        private void ApplySettings()
        {
            WriteLog(LogLevel.INFO, "ApplySettings");

            // Calls within two seconds of the last accepted call return at once; e.g. mTicks 10000
            // and now 11500 gives 1500 and returns. TickCount can wrap to negative, and the
            // elapsedTicks >= 0 test then lets the call proceed.
            long startTicks = Environment.TickCount;
            if (mTicks != 0)
            {
                long elapsedTicks = startTicks - mTicks;
                if (elapsedTicks >= 0 && elapsedTicks < 2L * 1000)
                {
                    return;
                }
            }
            // Recorded before the file is read, so a failed load still suppresses another call for
            // two seconds.
            mTicks = startTicks;

            // DEBUG logging is added only when a file named DEBUG exists next to the add-in DLL;
            // only its presence matters. INFO, EXCEPTION and EVENT are always on.
            LogLevel logLevel = LogLevel.INFO | LogLevel.EXCEPTION | LogLevel.EVENT;
	        if (File.Exists(Path.Combine(mAddinDllDirectory, "DEBUG")))
	        {
		        logLevel |= LogLevel.DEBUG;
	        }

	        this.mLogLevel = logLevel;

	        // read the setting
	        string configFilePath = mAddinsRootDirectory + @"\" + mConfigFileName;

            WriteLog(LogLevel.INFO, "ApplySettings: reading '" + configFilePath + "'");

            bool updateSucceeded = false;
            // Up to ten attempts one second apart for any other exception; a missing file or
            // directory and the format errors raised as IndexOutOfRangeException end the loop at
            // once.
            for (int retry = 0; retry < 10; ++retry)
            {
                try
                {
                    byte[] buffer = File.ReadAllBytes(configFilePath);
                    int bufferLen = buffer.Length;
                    // Fewer than four bytes cannot hold the length prefix; breaking here leaves
                    // updateSucceeded false, so the fallback below switches integration off.
                    if (bufferLen < 4)
                    {
                        if (bufferLen == 0)
                        {
                            WriteLog(LogLevel.INFO, "ApplySettings: config file is empty");
                        }
                        else
                        {
                            WriteLog(LogLevel.INFO, "ApplySettings: config file is corrupted !!!");
                        }
                        break;
                    }
                    // The first Int32 must equal the file's total size including the prefix
                    // itself; e.g. a 200-byte file must start with 200, else the load stops
                    // without retrying.
                    if (BitConverter.ToInt32(buffer, 0) != bufferLen)
                    {
                        WriteLog(LogLevel.INFO, "ApplySettings: config file is broken !!!");

                        throw new IndexOutOfRangeException();
                    }

                    // Layout after the prefix: Int32 network-inspection flag (any value above 0 is
                    // true), UInt32 integration type, UInt32 server port, then two blocks, each an
                    // Int32 byte length followed by that many UTF-8 bytes of XML.
                    int i = 4;
                    //--
                    bool newNetworkInspection = (BitConverter.ToInt32(buffer, i) > 0);
                    i += 4;
                    WriteLog(LogLevel.INFO, "ApplySettings: NetworkInspection = " + newNetworkInspection);

                    //--
                    uint newIntegration = BitConverter.ToUInt32(buffer, i);
                    // Values above 5 are rejected, DUMMY is treated as DISABLED and UNDEFINED is
                    // refused, all before any shared setting is touched.
                    if (newIntegration > 5)
                    {
                        WriteLog(LogLevel.INFO, "ApplySettings: wrong integration: " + newIntegration);
                        throw new IndexOutOfRangeException();
                    }
                    INTEGRATION_TYPE newIntegrationType = (INTEGRATION_TYPE)newIntegration;
                    WriteLog(LogLevel.INFO, "ApplySettings: integration = " + newIntegrationType);
                    if (newIntegrationType == INTEGRATION_TYPE.DUMMY)
                    {
                        newIntegrationType = INTEGRATION_TYPE.DISABLED;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.UNDEFINED)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    i += 4;

                    //--
                    mServerPort = BitConverter.ToUInt32(buffer, i);
                    i += 4;

                    //--
                    int classificationCfgXmlLen = BitConverter.ToInt32(buffer, i);
                    i += 4;
                    String newClassificationCfgXml = Encoding.UTF8.GetString(buffer, i, classificationCfgXmlLen);
                    i += classificationCfgXmlLen;

                    // Parsed before the lock is taken, so an XML error ends this attempt with the
                    // previous configuration still in place, apart from mServerPort written just
                    // above.
                    ClassificationConfig classificationCfg = ClassificationCfgFromXML(newClassificationCfgXml);
                    WriteLog(LogLevel.DEBUG, "ApplySettings: classificationCfgXml = " + newClassificationCfgXml);

                    //--
                    int classificationSettingsXmlLen = BitConverter.ToInt32(buffer, i);
                    i += 4;
                    String classificationSettingsXml = Encoding.UTF8.GetString(buffer, i, classificationSettingsXmlLen);
                    WriteLog(LogLevel.DEBUG, "ApplySettings: classificationSettingsXml = " + classificationSettingsXml);

                    SettingsRaw newSettingsRaw;
                    PaneSettings newPaneSettings;
                    bool newForceCorrectClassification;
                    // Splits the settings XML into the raw settings, pane settings and
                    // force-correct flag, also before anything shared is replaced.
                    SettingsRawFromXML(classificationSettingsXml, out newSettingsRaw, out newPaneSettings, out newForceCorrectClassification);

                    // Both forms are enabled first. The DISABLED and other non-ELVEDOR branches
                    // below switch them off again.
                    adxOlFormsCollectionItem2.Enabled = true; // nav bar
                    adxOlFormsCollectionItem1.Enabled = true; // pane

                    // These fields are replaced inside one lock, so readers that take
                    // mSettingsLock see either the old set or the new set.
                    lock (mSettingsLock)
                    {
                        // The branches below test mIntegration rather than newIntegrationType.
                        SetFunctionality(newIntegrationType);
                        this.mNetworkInspection = newNetworkInspection;
                        mClassificationCfgXml = newClassificationCfgXml;
                        mClassificationCfg = classificationCfg;
                        mSettingsRaw = newSettingsRaw;
                        mAdhoc = newSettingsRaw.adhoc.enabled;
                        mPaneSettings = newPaneSettings;
                        mForceCorrectClassification = newForceCorrectClassification;

                        mSubjectEnabled = mSettingsRaw.subjectTemplate != string.Empty;

                        // A bookmark is inserted when any of the four modes has its footer
                        // enabled, even if that mode itself is disabled.
                        this.mInsertBookmark =
                            newSettingsRaw.adhoc.footer.enabled ||
                            newSettingsRaw.forceUser.footer.enabled || newSettingsRaw.dlpBased.footer.enabled || newSettingsRaw.emailBased.footer.enabled;
                        WriteLog(LogLevel.DEBUG, "ApplySettings: InsertBookmark = " + mInsertBookmark);

                        if (mIntegration == INTEGRATION_TYPE.ELVEDOR)
                        {
                            // forceUser with dlp or email gives FORCEUSER_AND_AGENT, forceUser
                            // alone FORCEUSER, dlp or email alone AGENT, none OFF; ad hoc then
                            // turns OFF into ADHOC_ONLY.
                            CLASSIFICATION_STATUS newClassificationStatus = CLASSIFICATION_STATUS.OFF;
                            if (newSettingsRaw.forceUser.enabled)
                            {
                                if (newSettingsRaw.dlpBased.enabled || newSettingsRaw.emailBased.enabled)
                                {
                                    newClassificationStatus = CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT;
                                }
                                else
                                {
                                    newClassificationStatus = CLASSIFICATION_STATUS.FORCEUSER;
                                }
                            }
                            else
                            {
                                if (newSettingsRaw.dlpBased.enabled
                                    || newSettingsRaw.emailBased.enabled
                                    )
                                {
                                    newClassificationStatus = CLASSIFICATION_STATUS.AGENT;
                                }
                            }

                            // Needs email-based on, DLP off and network inspection off; e.g.
                            // inspection false, DLP false and email true sets it, and any other
                            // mix clears it.
                            if (!mNetworkInspection &&
                                        !newSettingsRaw.dlpBased.enabled &&
                                        newSettingsRaw.emailBased.enabled)
                            {
                                mEmailBasedClassificationOnly = true;
                            }
                            else
                            {
                                mEmailBasedClassificationOnly = false;
                            }
                            if (mAdhoc && newClassificationStatus == CLASSIFICATION_STATUS.OFF)
                            {
                                newClassificationStatus = CLASSIFICATION_STATUS.ADHOC_ONLY;
                            }

                            // For OFF, DisableClassification runs only if classification was on;
                            // otherwise the new status is stored directly.
                            if (newClassificationStatus == CLASSIFICATION_STATUS.OFF)
                            {
                                if (mClassificationStatus != CLASSIFICATION_STATUS.OFF)
                                {
                                    DisableClassification();
                                }
                            }
                            else
                            {
                                this.mClassificationStatus = newClassificationStatus;
                            }

                            // Rebuilt from the new configuration's main label names in their
                            // order; it stays empty while classification is off.
                            mMenuItems.Clear();
                            if (this.mClassificationStatus != CLASSIFICATION_STATUS.OFF)
                            {
                                foreach (ClassificationValue cv in classificationCfg.mainLabelValues)
                                {
                                    mMenuItems.Add(cv.name);
                                }
                                if (mMenuItems.Count == 0)
                                {
                                    WriteLog(LogLevel.INFO, "ApplySettings: menuItems.Count == 0");
                                }
                            }

                            // The three ribbon groups appear only with ad hoc labelling on and at
                            // least one label; ad hoc with an empty label list keeps them hidden.
                            if ((mAdhoc && mMenuItems.Count > 0))
                            {
                                adxRibbonGroup1.Visible = true;
                                adxRibbonGroup2.Visible = true;
                                adxRibbonGroup3.Visible = true;
                            }
                            else
                            {
                                adxRibbonGroup1.Visible = false;
                                adxRibbonGroup2.Visible = false;
                                adxRibbonGroup3.Visible = false;
                            }
                        }
                        else if (mIntegration == INTEGRATION_TYPE.DISABLED)
                        {
                            // Any integration other than ELVEDOR turns classification off and
                            // hides the ribbon groups and both form regions; only DISABLED also
                            // clears mForceCorrectClassification.
                            DisableClassification();
                            adxRibbonGroup1.Visible = false;
                            adxRibbonGroup2.Visible = false;
                            adxRibbonGroup3.Visible = false;
                            adxOlFormsCollectionItem2.Enabled = false; // nav bar
                            adxOlFormsCollectionItem1.Enabled = false; // pane
                            mForceCorrectClassification = false;
                        }
                        else
                        {
                            DisableClassification();
                            adxRibbonGroup1.Visible = false;
                            adxRibbonGroup2.Visible = false;
                            adxRibbonGroup3.Visible = false;
                            adxOlFormsCollectionItem2.Enabled = false; // nav bar
                            adxOlFormsCollectionItem1.Enabled = false; // pane
                        }
                    }

                    // The watermark timer runs for every integration except DISABLED, including
                    // NORDATO and MSIP, whose labels CheckScreenWatermark reads from headers.
                    if (mIntegration != INTEGRATION_TYPE.DISABLED && !mShuttingDown)
                    {
                        mScreenWatermarkTimer.Start();
                    }
                    else
                    {
                        mScreenWatermarkTimer.Stop();
                    }

                    updateSucceeded = true;
                }
                catch (System.Exception exc)
                {
                    WriteLog(LogLevel.EXCEPTION, "ApplySettings: " + exc.Message);
                    if (exc is System.IO.FileNotFoundException
                         || exc is System.IO.DirectoryNotFoundException
                         || exc is System.IndexOutOfRangeException
                       )
                    {
                        break;
                    }
                    // Only for exceptions not listed above: wait one second, then read the file
                    // again from the start.
                    Thread.Sleep(1000);
                    continue;
                }
                // Reached only after a pass that set updateSucceeded, ending the retry loop.
                break;
            }
            // Covers both ten failed attempts and an early stop on a format check. UNDEFINED also
            // keeps CheckScreenWatermark from restarting its timer.
            if (!updateSucceeded)
            {
                lock (mSettingsLock)
                {
                    this.mNetworkInspection = false;
                    this.mIntegration = INTEGRATION_TYPE.UNDEFINED;
                    DisableClassification();
                }

                adxRibbonGroup1.Visible = false;
                adxRibbonGroup2.Visible = false;
                adxRibbonGroup3.Visible = false;

                mScreenWatermarkTimer.Stop();
            }
        }

        /// <summary>
        /// Sets the status to OFF and detaches the inspector, explorer and appointment item event
        /// connections; each removal is guarded by IsConnected, so repeated calls only reset the
        /// status.
        /// </summary>
        private void DisableClassification()
        {
            this.mClassificationStatus = CLASSIFICATION_STATUS.OFF;
            if (mInspectorItemEvents.IsConnected)
                mInspectorItemEvents.RemoveConnection();
            if (mExplorerItemEvents.IsConnected)
                mExplorerItemEvents.RemoveConnection();
            if (mAppointmentItemsEvents.IsConnected)
                mAppointmentItemsEvents.RemoveConnection();
        }

        /// <summary>
        /// Returns true unless classification is on, ad hoc labelling is enabled and the
        /// integration is ELVEDOR.
        /// </summary>
        internal bool HideForm()
        {
            // Example: status AGENT with ad hoc on under ELVEDOR returns false, so the form shows;
            // the same settings under MSIP return true.
            return
                mClassificationStatus == CLASSIFICATION_STATUS.OFF
                || !mAdhoc
                || mIntegration != INTEGRATION_TYPE.ELVEDOR;
        }
        #endregion
    }
}

/*
 * Keeps an Excel add-in's ribbon, task pane and label-watermark state in step with a binary config
 * file and with the active workbook. ApplySettings reads the config file with retries and works
 * out a classification status from the integration type and the settings XML. Under mSettingsLock
 * it swaps in the shared settings, label menu items and pane settings, then starts or stops
 * mScreenWatermarkTimer. CheckScreenWatermark stops that timer on entry and restarts it on exit
 * only while it should run. In between, it matches the foreground window title to an Excel window,
 * builds a content string for the active workbook's label and posts it only when it changes.
 * GetNewSettings, with HeaderFooterToXml and SplitRunsByColor, turns a label value into a Settings
 * object plus an XML description of label, header, footer and watermark with placeholders filled
 * in, while the ribbon handlers rebuild the label menu from mMenuItems each time it opens.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Security.Principal;		//WindowsIdentity

namespace EvvoTo {
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule {
        #region Watermark on activate Excel window
        /// <summary>
        /// Each pass does its work only while the signal file exists in mScreenWatermarkDir. text
        /// starts empty and stays empty unless a window matching the foreground title is found, so
        /// moving focus away from Excel produces empty content, which is still posted once when it
        /// differs from the last value. Every failure is logged and swallowed, and the timer is
        /// restarted at the end only while the add-in should keep polling.
        /// </summary>
        void CheckScreenWatermark() {
            // Stopping first keeps the timer from firing again while this pass is still calling
            // into Excel; the matching Start is at the bottom of the method.
            mScreenWatermarkTimer.Stop();
            try {
                // CreateDirectory does nothing when the directory already exists, so this only
                // makes sure the folder is there before the signal file check.
                Directory.CreateDirectory(mScreenWatermarkDir);
                // Without the signal file nothing is computed or posted, and
                // mLastScreenWatermarkContent keeps its old value.
                if (File.Exists(mScreenWatermarkSignalName)) {
                    string text = string.Empty;
                    string activeWindowTitle = string.Empty;
                    try {
                        // If reading the title fails, activeWindowTitle stays empty, the window
                        // scan below is skipped and text stays empty.
                        activeWindowTitle = GetActiveWindowTitle();
                    }
                    catch (Exception ex) {
                        WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-1: " + ex.Message);
                    }
                    // The title is logged only when it changes, so repeated ticks on the same
                    // window add no log lines.
                    if (activeWindowTitle != mActiveWindowTitle) {
                        mActiveWindowTitle = activeWindowTitle;
                        WriteLog(LogLevel.DEBUG, "ActiveWindowTitle: " + activeWindowTitle);
                    }

                    if (activeWindowTitle.Length > 0) {
                        Microsoft.Office.Interop.Excel.Windows windows = null;
                        try {
                            windows = ExcelApp.Windows;
                            // Excel collections are 1-based, so i runs from 1 to Count inclusive.
                            for (int i = 1; i <= windows.Count; i++) {
                                Microsoft.Office.Interop.Excel.Window window = null;
                                try {
                                    window = windows[i];
                                    // If Caption is not a string, actualCaption is null and the
                                    // string calls below throw; the caption catch logs this and
                                    // the window counts as not matching.
                                    string actualCaption = window.Caption as string;
                                    bool foundActiveWindow = false;
                                    try {
                                        // Before version 15 the caption loses everything from its
                                        // last dot, gets the "Microsoft Excel - " prefix and is
                                        // then matched as a prefix of the title. Example: caption
                                        // "Book1.xlsx" becomes "Microsoft Excel - Book1", which
                                        // matches a title of "Microsoft Excel - Book1.xlsx".
                                        if (mHostVersion < 15) {
                                            //Possibilities: "Book1", "Book1.xlsx", "Book1.xlsm" ...
                                            int indexOfDot = actualCaption.LastIndexOf('.');
                                            if (indexOfDot != -1) {
                                                actualCaption = actualCaption.Remove(indexOfDot);
                                            }

                                            actualCaption = "Microsoft Excel - " + actualCaption;
                                            foundActiveWindow = activeWindowTitle.StartsWith(actualCaption);
                                        }
                                        else {
                                            //Possibilities : "Book1 - Excel", "Book1 - Excel Preview", "Book1.xlsx - Excel", "Book1.xlsx - Excel Preview", ...
                                            if (!activeWindowTitle.EndsWith("Excel") && !activeWindowTitle.EndsWith("Excel Preview")) {
                                                // This break leaves the whole window loop, not just
                                                // this window, and the finally below still releases
                                                // the window. A foreground title that ends in
                                                // neither suffix means no Excel workbook window is
                                                // in front, so text stays empty.
                                                break;
                                            }
                                            // Version 15 strips the extension from the caption as
                                            // above, while version 16 and later compare the
                                            // caption as is. Example for 16: caption "Book1.xlsx"
                                            // and title "Book1.xlsx - Excel" match by prefix.
                                            if (mHostVersion < 16) {
                                                //Possibilities : "Book1.xlsx - Excel", "Book1.xlsx - Excel Preview"
                                                int indexOfDot = actualCaption.LastIndexOf('.');
                                                if (indexOfDot != -1) {
                                                    actualCaption = actualCaption.Remove(indexOfDot);
                                                }
                                            }

                                            if (activeWindowTitle.StartsWith(actualCaption)) {
                                                foundActiveWindow = true;
                                            }
                                        }
                                    }
                                    catch (Exception ex) {
                                        WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-caption: " + ex.Message);
                                    }

                                    // The label is read from ExcelApp.ActiveWorkbook rather than
                                    // from window i. The break after this block stops the scan at
                                    // the first matching window, whether or not a workbook was
                                    // found.
                                    if (foundActiveWindow) {
                                        Microsoft.Office.Interop.Excel.Workbook doc = null;
                                        try {
                                            doc = ExcelApp.ActiveWorkbook;
                                            if (doc != null) {
                                                INTEGRATION_TYPE integration;

                                                // mIntegration is copied under mSettingsLock because
                                                // ApplySettings updates the settings under that same
                                                // lock.
                                                lock (mSettingsLock) {
                                                    integration = mIntegration;
                                                }

                                                string propValue;
                                                string propValueColor;
                                                string userName;
                                                string computerName;
                                                System.Collections.Generic.List<string> originators = new System.Collections.Generic.List<string>();
                                                // When IsMislabeled returns true, the marker
                                                // "Mislabelled file" is appended to the originators
                                                // it returned and also replaces the label value, and
                                                // the label colour is cleared.
                                                if (IsMislabeled(integration, doc, out propValue, out propValueColor, out originators, out userName, out computerName)) {
                                                    originators.Add("Mislabelled file");
                                                    propValue = "Mislabelled file";
                                                    propValueColor = string.Empty;
                                                }

                                                // text becomes the string built by CreateJSONContent
                                                // from the workbook's full path and the label
                                                // details worked out above.
                                                text = CreateJSONContent(doc.FullName, propValue, propValueColor, originators, userName, computerName, string.Empty, false);
                                            }
                                            else {
                                                WriteLog(LogLevel.DEBUG, "ExcelApp.ActiveWorkbook is null !!!");
                                            }
                                        }
                                        catch (Exception ex) {
                                            WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-2: " + ex.Message);
                                        }
                                        finally {
                                            // COM references are released innermost first: doc
                                            // here, then window and windows in the outer finally
                                            // blocks, each only if it was actually obtained.
                                            if (doc != null) {
                                                //needed for MSI version
                                                Marshal.ReleaseComObject(doc);
                                            }
                                        }

                                        break;
                                    }
                                }
                                catch (Exception ex) {
                                    WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-3: " + ex.Message);
                                }
                                finally {
                                    if (window != null) {
                                        //needed for MSI version
                                        Marshal.ReleaseComObject(window);
                                    }
                                }
                            }
                        }
                        catch (Exception ex) {
                            WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-4: " + ex.Message);
                        }
                        finally {
                            if (windows != null) {
                                //needed for MSI version
                                Marshal.ReleaseComObject(windows);
                            }
                        }
                    }

                    if (mShuttingDown) {
                        WriteLog(LogLevel.DEBUG, "CheckScreenWatermark: we are shutting down");
                    }

                    // Content is posted only when it differs from the last posted value and no
                    // shutdown is in progress. The empty string counts as content, so the first
                    // pass after focus leaves Excel posts "" once and later passes post nothing.
                    if (!mShuttingDown && mLastScreenWatermarkContent != text) {
                        PostActiveWindowInfo(text);
                        mLastScreenWatermarkContent = text;
                        WriteLog(LogLevel.DEBUG, "CheckScreenWatermark: Parcel content: " + text);
                    }
                }
            }
            catch (Exception ex) {
                // Storing a sentinel after an outer failure makes the next pass that builds any
                // other text see a change and post again.
                mLastScreenWatermarkContent = "FailedToWrite";
                WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-0: " + ex.Message);
            }

            // The timer restarts only while ApplySettings allowed it, no shutdown is in progress
            // and the plugin is ON. Otherwise a second sentinel is stored so that, once polling
            // starts again, its first result is posted even if it equals the last one sent.
            if (mScreenWatermarkTimerShouldRun && !mShuttingDown && mPluginState == PLUGIN_STATUS.ON) {
                mScreenWatermarkTimer.Start();
            }
            else {
                mLastScreenWatermarkContent = "shuttingDownOrStatusOFF";
            }
        }
        #endregion //CheckScreenWatermark

        #region Apply the settings received from the agent or Registry
        /// <summary>
        /// Reads the config file and updates the shared settings and ribbon state. It ends with
        /// UpdateVisuals on every path except the plugin-OFF and too-soon early returns. A failed
        /// read, or an UNDEFINED integration, resets the integration to UNDEFINED and
        /// classification to OFF.
        /// </summary>
        void ApplySettings() {
            // With the plugin OFF, the ribbon group and timer are switched off before any file is
            // read; mIntegration and the other settings are left as they were.
            if (mPluginState == PLUGIN_STATUS.OFF) {
                mClassificationStatus = CLASSIFICATION_STATUS.OFF;

                adxRibbonGroup1.Visible = false;
                mScreenWatermarkTimer.Stop();
                return;
            }

            long newTimeStamp = Environment.TickCount;
            // Calls within 5000 ms of the last accepted one are ignored, and 0 means no call has
            // been accepted yet. TickCount wraps about every 24.9 days, but the unchecked int
            // subtraction cast to uint still gives the elapsed milliseconds across the wrap.
            // Example: last 2147483000 and new -2147483000 give 1296 after the 32-bit wrap, so the
            // call is skipped.
            if (mTimeStampConfigFile != 0 && unchecked((uint)((int)newTimeStamp - (int)mTimeStampConfigFile)) < 5000) {
                return;
            }
            mTimeStampConfigFile = newTimeStamp;

            // The log level is rebuilt on each accepted call: EXCEPTION and INFO always, and DEBUG
            // only while a file named DEBUG sits in the add-in's DLL directory. Deleting that file
            // turns debug logging off at the next call.
            LogLevel logLevel = LogLevel.EXCEPTION | LogLevel.INFO;
            if (File.Exists(Path.Combine(mAddinDllDirectory, "DEBUG"))) {
                logLevel |= LogLevel.DEBUG;
            }
            mLogLevel = logLevel;

            // In the same way, a file named ONSAVEDISABLED switches the on-save inspection flag
            // off, and its absence switches it back on.
            if (File.Exists(Path.Combine(mAddinDllDirectory, "ONSAVEDISABLED"))) {
                mOnSaveInspectionEnabled = false;
                WriteLog(LogLevel.DEBUG, "ApplySettings: ONSAVE inspection disabled");
            }
            else {
                mOnSaveInspectionEnabled = true;
                WriteLog(LogLevel.DEBUG, "ApplySettings: ONSAVE inspection enabled");
            }

            string pathname = mAddinsRootDirectory + "\\" + mConfigFileName;
            bool successfulConfigRead = false;
            // Up to 10 attempts are made. A normal pass ends with the break at the bottom of the
            // loop body, and the checks below break or throw to stop without retrying. Only other
            // exceptions lead to a 1-second sleep and another attempt, so a read can block for
            // about 10 seconds.
            for (int attempt = 0; attempt < 10; attempt++) {
                try {
                    byte[] configData = System.IO.File.ReadAllBytes(pathname);
                    int indexData = 0;
                    int bytesRead = configData.Length;
                    // Layout read below, in machine byte order via BitConverter: UInt32 total
                    // length at 0 and integration at 4. Then the ad hoc flag at 12, server port at
                    // 24, override flag and option at 28 and 32, justify flag and option at 36 and
                    // 40, and owner-only flag at 44. Then an Int32 length at 48 followed by that
                    // many UTF-8 bytes of classification config XML, then another Int32 length and
                    // the settings XML. Offsets 8, 16 and 20 are skipped. A file shorter than 4
                    // bytes stops without a retry.
                    if (bytesRead < 4) {
                        WriteLog(LogLevel.INFO, "ApplySettings: config file is corrupted !!!");
                        break;
                    }

                    uint len = BitConverter.ToUInt32(configData, 0);
                    // The stored length must equal the file size. A mismatch throws
                    // IndexOutOfRangeException, which the catch below treats as final, so no retry
                    // follows.
                    if (len != bytesRead) {
                        WriteLog(LogLevel.INFO, "ApplySettings: config file is broken !!!");
                        throw new IndexOutOfRangeException();
                    }

                    indexData = 4;
                    uint integration = BitConverter.ToUInt32(configData, indexData);
                    // Integration values 0 to 5 are accepted; larger values are rejected the same
                    // final way as a length mismatch.
                    if (integration > 5) {
                        WriteLog(LogLevel.INFO, "ApplySettings: wrong integration: " + integration.ToString());
                        throw new IndexOutOfRangeException();
                    }
                    INTEGRATION_TYPE actualIntegration = (INTEGRATION_TYPE)integration;
                    WriteLog(LogLevel.INFO, "ApplySettings: integration = " + actualIntegration.ToString());
                    // BJ is handled as DISABLED from here on. UNDEFINED leaves the loop with
                    // successfulConfigRead still false, so the reset at the end of the method
                    // applies.
                    if (actualIntegration == INTEGRATION_TYPE.BJ) {
                        actualIntegration = INTEGRATION_TYPE.DISABLED;
                    }
                    else if (actualIntegration == INTEGRATION_TYPE.UNDEFINED) {
                        break;
                    }

                    indexData += 4;
                    indexData += 4;
                    // Convert.ToBoolean on a UInt32 gives true for any non-zero value.
                    bool adhoc = Convert.ToBoolean(BitConverter.ToUInt32(configData, indexData));
                    indexData += 4;
                    indexData += 4;
                    indexData += 4;
                    mServerPort = BitConverter.ToUInt32(configData, indexData);
                    indexData += 4;
                    mAllowOverrideClassification = Convert.ToBoolean(BitConverter.ToUInt32(configData, indexData));
                    indexData += 4;
                    mAllowOverrideClassificationOpt = BitConverter.ToUInt32(configData, indexData);
                    indexData += 4;
                    mForceUserToJustify = Convert.ToBoolean(BitConverter.ToUInt32(configData, indexData));
                    indexData += 4;
                    mForceUserToJustifyOpt = BitConverter.ToUInt32(configData, indexData);
                    indexData += 4;
                    mOwnerOnly = Convert.ToBoolean(BitConverter.ToUInt32(configData, indexData));
                    indexData += 4;

                    // A negative length, or one that runs past the end of the buffer, makes
                    // GetString throw ArgumentOutOfRangeException. That type is not in the
                    // no-retry list, so the read is retried.
                    int classificationCfgXmlLen = BitConverter.ToInt32(configData, indexData);
                    indexData += 4;
                    string classificationCfgXml = System.Text.Encoding.UTF8.GetString(configData, indexData, classificationCfgXmlLen);
                    indexData += classificationCfgXmlLen;
                    ClassificationConfig classificationCfg = ClassificationCfgFromXML(classificationCfgXml);
                    WriteLog(LogLevel.DEBUG, "ApplySettings: classificationCfgXml = " + classificationCfgXml);

                    // No offset advance follows the settings XML, so any bytes after it are
                    // ignored.
                    int classificationSettingsXmlLen = BitConverter.ToInt32(configData, indexData);
                    indexData += 4;
                    string classificationSettingsXml = System.Text.Encoding.UTF8.GetString(configData, indexData, classificationSettingsXmlLen);
                    SettingsRaw srClassificationSettings;
                    PaneSettings paneSettings;
                    bool forceCorrectClassification;

                    SettingsRawFromXML(classificationSettingsXml, out srClassificationSettings, out paneSettings, out forceCorrectClassification);
                    WriteLog(LogLevel.DEBUG, "ApplySettings: classificationSettingsXml = " + classificationSettingsXml);

                    // The task pane is enabled here and then switched off below by each branch
                    // that does not want it.
                    adxExcelTaskPanesCollectionItem1.Enabled = true;

                    // Status follows two settings flags. forceUser with dlpBased gives
                    // FORCEUSER_AND_AGENT, forceUser alone gives FORCEUSER, dlpBased alone gives
                    // AGENT, and neither gives OFF. Ad hoc labelling then lifts OFF to ADHOC_ONLY.
                    // Example: forceUser off, dlpBased off and adhoc on gives ADHOC_ONLY.
                    if (actualIntegration == INTEGRATION_TYPE.ELVEDOR) {
                        CLASSIFICATION_STATUS status = CLASSIFICATION_STATUS.OFF;
                        if (srClassificationSettings.forceUser.enabled) {
                            if (srClassificationSettings.dlpBased.enabled) {
                                status = CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT;
                            }
                            else {
                                status = CLASSIFICATION_STATUS.FORCEUSER;
                            }
                        }
                        else {
                            if (srClassificationSettings.dlpBased.enabled) {
                                status = CLASSIFICATION_STATUS.AGENT;
                            }
                        }

                        if (adhoc && status == CLASSIFICATION_STATUS.OFF) {
                            status = CLASSIFICATION_STATUS.ADHOC_ONLY;
                        }

                        if (status == CLASSIFICATION_STATUS.OFF) {
                            adxRibbonGroup1.Visible = false;
                            adxExcelTaskPanesCollectionItem1.Enabled = false;
                        }

                        // All shared settings are swapped inside one lock. GetPaneSettings,
                        // GetClassificationValueData, IsDowngrading and the menu builder take the
                        // same lock, so they don't see a mix of old and new values.
                        lock (mSettingsLock) {
                            SetFunctionality(actualIntegration);
                            mAdhoc = adhoc;
                            mClassificationStatus = status;
                            mClassificationCfg = classificationCfg;
                            mSettingsRaw = srClassificationSettings;
                            mPaneSettings = paneSettings;

                            // The pane stays enabled only when pane settings are on and at least
                            // one of the classified or unclassified cases is on; only then is its
                            // position applied.
                            if (!mPaneSettings.enabled || (!mPaneSettings.ifClassified.enabled && !mPaneSettings.ifUnclassified.enabled)) {
                                adxExcelTaskPanesCollectionItem1.Enabled = false;
                            }
                            else {
                                adxExcelTaskPanesCollectionItem1.Position = mPaneSettings.position;
                            }

                            // An image watermark needs a copy of the configured image at
                            // mWmImageFileCopy. The copy is tried up to 10 times, 1 second apart,
                            // while mSettingsLock is held, so callers waiting on the lock wait
                            // with it. If every attempt fails, the watermark is turned off in
                            // mSettingsRaw.
                            if (mSettingsRaw.watermark.enabled && mSettingsRaw.watermark.image) {
                                bool imageCopied = false;
                                string imageFile = Path.Combine(mWmImageDir, mSettingsRaw.watermark.imageFile);
                                for (int num = 0; num < 10; num++) {
                                    try {
                                        Directory.CreateDirectory(mThisAddinTmpFolder);
                                        File.Copy(imageFile, mWmImageFileCopy, true);
                                        imageCopied = true;
                                        break;
                                    }
                                    catch (Exception) {
                                        System.Threading.Thread.Sleep(1000);
                                    }
                                }
                                if (!imageCopied) {
                                    mSettingsRaw.watermark.enabled = false;
                                }
                            }

                            // mMenuItems keeps the order of mainLabelValues in the config.
                            // IsDowngrading compares positions in this list, and the menu builder
                            // derives button ids from the same index. The list stays empty when
                            // status is OFF.
                            mMenuItems.Clear();
                            if (mClassificationStatus != CLASSIFICATION_STATUS.OFF) {
                                foreach (var item in classificationCfg.mainLabelValues) {
                                    mMenuItems.Add(item.name);
                                }
                            }

                            // The ribbon group is shown only when ad hoc labelling is on and there
                            // is at least one label to offer.
                            if (!mAdhoc || mMenuItems.Count == 0) {
                                adxRibbonGroup1.Visible = false;
                            }
                            else {
                                adxRibbonGroup1.Visible = true;
                            }
                        }
                    }
                    else if (actualIntegration == INTEGRATION_TYPE.DISABLED) {
                        adxRibbonGroup1.Visible = false;
                        adxExcelTaskPanesCollectionItem1.Enabled = false;

                        lock (mSettingsLock) {
                            SetFunctionality(actualIntegration);
                            mClassificationStatus = CLASSIFICATION_STATUS.OFF;
                            mClassificationCfg = classificationCfg;
                            mForceCorrectClassification = false;
                        }
                    }
                    else {
                        adxRibbonGroup1.Visible = false;
                        adxExcelTaskPanesCollectionItem1.Enabled = false;

                        lock (mSettingsLock) {
                            SetFunctionality(actualIntegration);
                            mClassificationStatus = CLASSIFICATION_STATUS.OFF;
                            mClassificationCfg = classificationCfg;
                            mForceCorrectClassification = forceCorrectClassification;
                        }
                    }

                    // The polling timer runs for every integration except DISABLED, unless a
                    // shutdown is in progress. mScreenWatermarkTimerShouldRun is the flag
                    // CheckScreenWatermark checks before it restarts the timer.
                    if (mIntegration != INTEGRATION_TYPE.DISABLED && !mShuttingDown) {
                        mScreenWatermarkTimerShouldRun = true;
                        mScreenWatermarkTimer.Start();
                    }
                    else {
                        mScreenWatermarkTimerShouldRun = false;
                        mScreenWatermarkTimer.Stop();
                    }

                    successfulConfigRead = true;
                }
                catch (Exception ex) {
                    // A missing file or directory, and the IndexOutOfRangeException thrown by the
                    // checks above, end the attempts at once. Anything else, such as an
                    // IOException while the file is held by another process, waits 1 second and
                    // retries.
                    if (ex is FileNotFoundException || ex is DirectoryNotFoundException || ex is IndexOutOfRangeException) {
                        WriteLog(LogLevel.EXCEPTION, "ApplySettings: " + ex.Message);
                        break;
                    }
                    System.Threading.Thread.Sleep(1000);
                    continue;
                }
                break;
            }

            // When no attempt succeeded, the integration falls back to UNDEFINED with
            // classification OFF, and the ribbon group and timer are switched off. The task pane's
            // enabled state is not changed here.
            if (!successfulConfigRead) {
                lock (mSettingsLock) {
                    mIntegration = INTEGRATION_TYPE.UNDEFINED;
                    mClassificationStatus = CLASSIFICATION_STATUS.OFF;
                }

                adxRibbonGroup1.Visible = false;
                mScreenWatermarkTimer.Stop();
            }

            UpdateVisuals(false);
        }
        #endregion //ApplySettings

        #region Logs, miscellaneous
        /// <summary>
        /// A message is written only when its level shares a bit with mLogLevel. Each line holds
        /// the local time, the level name and the text, appended under mLogFileLocker so concurrent
        /// callers don't interleave. Any file error is swallowed, so logging never throws into the
        /// caller.
        /// </summary>
        internal void WriteLog(LogLevel level, string data) {
            if ((mLogLevel & level) == 0) {
                return;
            }

            lock (mLogFileLocker) {
                try {
                    using (StreamWriter outLog = File.AppendText(mLogFileName)) {
                        outLog.WriteLine(DateTime.Now.ToString() + " " + level.ToString() + " " + data);
                        outLog.Close();
                    }
                }
                catch (Exception) {
                }
            }
            return;
        }

        /// <summary>
        /// Returns mPaneSettings read under the same lock that ApplySettings writes it under.
        /// </summary>
        internal PaneSettings GetPaneSettings() {
            lock (mSettingsLock) {
                return mPaneSettings;
            }
        }

        /// <summary>
        /// Finds the first label, in config order, whose name equals value exactly and
        /// case-sensitively. An unknown value gets a newly constructed ClassificationValue rather
        /// than null.
        /// </summary>
        internal ClassificationValue GetClassificationValueData(string value) {
            lock (mSettingsLock) {
                foreach (var item in mClassificationCfg.mainLabelValues) {
                    if (value == item.name) {
                        return item;
                    }
                }
            }
            return new ClassificationValue();
        }

        /// <summary>
        /// IntPtr.Size is 8 in a 64-bit process, so GetOSTimestamp64 is used there and
        /// GetOSTimestamp32 otherwise. A failed call, or a null or empty result, falls back to the
        /// local time formatted with the installed UI culture, so the result is never empty.
        /// </summary>
        string GetOSTimestamp() {
            string timestamp = null;
            try {
                if (IntPtr.Size == 8) {
                    timestamp = GetOSTimestamp64();
                }
                else {
                    timestamp = GetOSTimestamp32();
                }
            }
            catch (Exception ex) {
                WriteLog(LogLevel.EXCEPTION, "GetOSTimestamp: " + ex.Message);
            }
            if (timestamp == null || timestamp.Length == 0) {
                timestamp = DateTime.Now.ToString(System.Globalization.CultureInfo.InstalledUICulture);
            }
            return timestamp;
        }

        /// <summary>
        /// Only the space character counts as blank, so a tab makes the string non-blank; an empty
        /// string counts as blank.
        /// </summary>
        bool IsBlank(string str) {
            foreach (char c in str) {
                if (c != ' ') {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gives each CLASSIFICATION_LABEL placeholder its own run coloured propValueColor. Runs
        /// already in that colour are kept whole, and a null or empty colour leaves the list
        /// unchanged. New pieces are clones, so the original runs are not edited. Example, with L
        /// standing for the placeholder: the run "Top " + L + "  " + L + " x" becomes "Top " in its
        /// own colour, L + "  " + L in propValueColor, and " x" in its own colour.
        /// </summary>
        void SplitRunsByColor(ref System.Collections.Generic.List<Run> runs, string propValueColor) {
            if (String.IsNullOrEmpty(propValueColor)) {
                return;
            }

            System.Collections.Generic.List<Run> newRuns = new System.Collections.Generic.List<Run>();
            foreach (Run item in runs) {
                if (propValueColor != item.fontColor) {
                    // lastMembersColor is true while the most recent run added for this item is a
                    // coloured placeholder run, so placeholders separated only by spaces merge
                    // into one coloured run. It starts false for each item, so a new item never
                    // extends the previous item's coloured run.
                    bool lastMembersColor = false;
                    int fromIndex = 0;
                    do {
                        int classificationIndex = item.text_raw.IndexOf(CLASSIFICATION_LABEL, fromIndex);
                        // When no placeholder remains, an item that had none at all is kept as is.
                        // Otherwise the rest of its text becomes a clone in the original colour,
                        // or, when only spaces remain, is appended to the previous run, which at
                        // that point is always the coloured run added for this item.
                        if (classificationIndex == -1) {
                            string str;
                            if (fromIndex == 0) {
                                newRuns.Add(item);
                            }
                            else {
                                str = item.text_raw.Substring(fromIndex);
                                if (IsBlank(str)) {
                                    newRuns[newRuns.Count - 1].text_raw += str;
                                }
                                else {
                                    Run newRun = item.Clone();
                                    newRun.text_raw = str;
                                    newRuns.Add(newRun);
                                }
                            }
                            break;
                        }

                        string strAfterColor = String.Empty;
                        // Text before the placeholder becomes its own run in the original colour,
                        // unless it is only spaces, in which case it is carried into the coloured
                        // run instead.
                        if (classificationIndex > fromIndex) {
                            string str = item.text_raw.Substring(fromIndex, classificationIndex - fromIndex);
                            if (IsBlank(str)) {
                                strAfterColor = str;
                            }
                            else {
                                Run newRun = item.Clone();
                                newRun.text_raw = str;
                                newRuns.Add(newRun);
                                lastMembersColor = false;
                            }
                        }
                        strAfterColor += CLASSIFICATION_LABEL;
                        if (lastMembersColor) {
                            newRuns[newRuns.Count - 1].text_raw += strAfterColor;
                        }
                        else {
                            Run newRun = item.Clone();
                            newRun.text_raw = strAfterColor;
                            newRun.fontColor = propValueColor;
                            newRuns.Add(newRun);
                            lastMembersColor = true;
                        }

                        // The loop ends once fromIndex reaches the end of the text, so a
                        // placeholder at the very end leaves no empty trailing run.
                        fromIndex = classificationIndex + CLASSIFICATION_LABEL.Length;
                    } while (fromIndex < item.text_raw.Length);
                }
                else {
                    newRuns.Add(item);
                }
            }
            // The caller's list is replaced through the ref parameter rather than edited in place.
            runs = newRuns;
        }

        void SplitUsernameIntoDomainAndUser(string userName, out string domain, out string user) {
            int indexSlash = userName.IndexOf('\\');
            if (indexSlash == -1) {
                domain = string.Empty;
                user = userName;
            }
            else {
                domain = userName.Substring(0, indexSlash);
                int begin = indexSlash + 1;
                user = (begin < userName.Length) ? userName.Substring(indexSlash + 1) : string.Empty;
            }

            if (domain == string.Empty) {
                domain = mSettingsRaw.computerName;
            }
        }

        /// <summary>
        /// Builds the Settings for labelling with propValue and writes its XML description to
        /// settingsXml. origin picks the header and footer source: Adhoc uses the ad hoc ones,
        /// ForcedUser the forceUser ones, and any other origin the dlpBased ones. With limited set,
        /// header, footer, watermark and label colour are not copied and stay as the Settings
        /// constructor leaves them.
        /// </summary>
        Settings GetNewSettings(string propValue, out string settingsXml, Originator origin, bool limited = false) {
            Settings newSettings = new Settings();
            if (!limited) {
                if (origin == Originator.Adhoc) {
                    newSettings.header = mSettingsRaw.adhoc.header.Clone();
                    newSettings.footer = mSettingsRaw.adhoc.footer.Clone();
                }
                else {
                    if (origin == Originator.ForcedUser) {
                        newSettings.header = mSettingsRaw.forceUser.header.Clone();
                        newSettings.footer = mSettingsRaw.forceUser.footer.Clone();
                    }
                    else {
                        newSettings.header = mSettingsRaw.dlpBased.header.Clone();
                        newSettings.footer = mSettingsRaw.dlpBased.footer.Clone();
                    }
                }
                newSettings.watermark = mSettingsRaw.watermark.Clone();
                newSettings.DeduceProcType();
            }

            newSettings.customPropName = mSettingsRaw.customPropName;
            newSettings.computerName = mSettingsRaw.computerName;
            // Labels applied by the agent are recorded as user "System" with the computer name as
            // domain; every other origin uses the configured user name, split into domain and
            // user.
            if (origin == Originator.Agent) {
                newSettings.userName = "System";
                newSettings.user = newSettings.userName;
                newSettings.domain = mSettingsRaw.computerName;
            }
            else {
                newSettings.userName = mSettingsRaw.userName;
                SplitUsernameIntoDomainAndUser(newSettings.userName, out newSettings.domain, out newSettings.user);
            }
            newSettings.propValue = propValue;
            // propValueText and, unless limited, the label colour come from the label's
            // ClassificationValue; that colour is what SplitRunsByColor uses in HeaderFooterToXml.
            var classValue = GetClassificationValueData(propValue);
            newSettings.propValueText = classValue.text;
            if (!limited) {
                newSettings.propValueColor = classValue.colors.HEX;
            }
            newSettings.timestamp = GetOSTimestamp();
            // A fresh GUID in braces is generated on each call, so two calls for the same label
            // give different XML.
            newSettings.guid = "{" + Guid.NewGuid().ToString() + "}";
            // The timestamp gets a leading space when IsDigit is true for its first character.
            // GetOSTimestamp never returns an empty string, so index 0 exists.
            if (IsDigit(newSettings.timestamp[0])) {
                newSettings.timestamp = " " + newSettings.timestamp;
            }

            // Element order: attrValue with whitespace preserved, customPropName, timestamp,
            // userName, computerName and guid, then hdr and ftr when enabled, then wm. The root
            // element is named by mAttributeInternal, and its OuterXml is the output.
            var doc = new System.Xml.XmlDocument();
            var elAttribute = doc.CreateElement(mAttributeInternal);
            doc.AppendChild(elAttribute);
            var elChild = doc.CreateElement("attrValue");
            var attrAttribute = doc.CreateAttribute("xml:space");
            attrAttribute.Value = "preserve";
            elChild.Attributes.Append(attrAttribute);
            elChild.InnerText = newSettings.propValue;
            elAttribute.AppendChild(elChild);
            elChild = doc.CreateElement("customPropName");
            elChild.InnerText = newSettings.customPropName;
            elAttribute.AppendChild(elChild);
            elChild = doc.CreateElement("timestamp");
            elChild.InnerText = newSettings.timestamp;
            elAttribute.AppendChild(elChild);
            elChild = doc.CreateElement("userName");
            elChild.InnerText = newSettings.userName;
            elAttribute.AppendChild(elChild);
            elChild = doc.CreateElement("computerName");
            elChild.InnerText = newSettings.computerName;
            elAttribute.AppendChild(elChild);
            elChild = doc.CreateElement("guid");
            elChild.InnerText = newSettings.guid;
            elAttribute.AppendChild(elChild);

            if (newSettings.header.enabled) {
                HeaderFooterToXml(newSettings, doc, true);
            }
            if (newSettings.footer.enabled) {
                HeaderFooterToXml(newSettings, doc, false);
            }
            if (newSettings.watermark.enabled) {
                var elWatermark = doc.CreateElement("wm");
                elAttribute.AppendChild(elWatermark);
                // An image watermark is described by an empty image element plus hash, width and
                // height. A text watermark is described by font name in lower case, colour in
                // upper case, optional b and i markers, then size, rotation, transparency and
                // text.
                if (newSettings.watermark.image) {
                    elChild = doc.CreateElement("image");
                    elWatermark.AppendChild(elChild);
                    elChild = doc.CreateElement("hash");
                    elChild.InnerText = newSettings.watermark.imageHash;
                    elWatermark.AppendChild(elChild);
                    elChild = doc.CreateElement("width");
                    elChild.InnerText = newSettings.watermark.imageWidth.ToString();
                    elWatermark.AppendChild(elChild);
                    elChild = doc.CreateElement("height");
                    elChild.InnerText = newSettings.watermark.imageHeight.ToString();
                    elWatermark.AppendChild(elChild);
                }
                else {
                    elChild = doc.CreateElement("fontName");
                    elChild.InnerText = newSettings.watermark.fontName.ToLower();
                    elWatermark.AppendChild(elChild);
                    elChild = doc.CreateElement("fontColor");
                    elChild.InnerText = newSettings.watermark.fontColor.ToUpper();
                    elWatermark.AppendChild(elChild);
                    if (newSettings.watermark.bold) {
                        elWatermark.AppendChild(doc.CreateElement("b"));
                    }
                    if (newSettings.watermark.italic) {
                        elWatermark.AppendChild(doc.CreateElement("i"));
                    }
                    elChild = doc.CreateElement("fontSize");
                    elChild.InnerText = newSettings.watermark.fontSize;
                    elWatermark.AppendChild(elChild);
                    elChild = doc.CreateElement("rotation");
                    elChild.InnerText = newSettings.watermark.rotation.ToString();
                    elWatermark.AppendChild(elChild);
                    elChild = doc.CreateElement("transparency");
                    elChild.InnerText = newSettings.watermark.transparency.ToString();
                    elWatermark.AppendChild(elChild);

                    // The domain, user, computer and label placeholders are filled before the text
                    // goes into the XML. TIMESTAMP is left in the XML copy and is inserted only
                    // into watermark.text below.
                    string wmTextPrepared = newSettings.watermark.text_raw;
                    wmTextPrepared = wmTextPrepared.Replace(DOMAIN_OR_COMPUTER, newSettings.domain);
                    wmTextPrepared = wmTextPrepared.Replace(USER_NAME, newSettings.user);
                    wmTextPrepared = wmTextPrepared.Replace(COMPUTER_NAME, newSettings.computerName);
                    wmTextPrepared = wmTextPrepared.Replace(CLASSIFICATION_LABEL, newSettings.propValueText);
                    if (wmTextPrepared.Length > 0 && IsDigit(wmTextPrepared[0])) {
                        wmTextPrepared = " " + wmTextPrepared;
                    }
                    elChild = doc.CreateElement("text");
                    attrAttribute = doc.CreateAttribute("xml:space");
                    attrAttribute.Value = "preserve";
                    elChild.Attributes.Append(attrAttribute);
                    elChild.InnerText = wmTextPrepared;
                    elWatermark.AppendChild(elChild);

                    // For watermark.text the timestamp is inserted first and then every ampersand,
                    // including any from the timestamp, is doubled; the XML copy keeps single
                    // ampersands.
                    wmTextPrepared = wmTextPrepared.Replace(TIMESTAMP, newSettings.timestamp);
                    wmTextPrepared = wmTextPrepared.Replace("&", "&&");
                    newSettings.watermark.text = wmTextPrepared;
                }
            }
            settingsXml = elAttribute.OuterXml;
            return newSettings;
        }

        /// <summary>
        /// Appends an hdr or ftr element under the document root for the header or footer. Runs are
        /// split first so label placeholders carry the label colour; this replaces the runs list on
        /// that header or footer object. Each run's text is then set to its display form.
        /// </summary>
        void HeaderFooterToXml(Settings settings, System.Xml.XmlDocument xmlDoc, bool header) {
            System.Xml.XmlElement root = xmlDoc.DocumentElement;
            HeaderFooterSettings header_footer = null;
            System.Xml.XmlNode node = null;
            System.Xml.XmlNode textNode = null;
            if (header) {
                node = xmlDoc.CreateElement("hdr");
                header_footer = settings.header;
            }
            else {
                node = xmlDoc.CreateElement("ftr");
                header_footer = settings.footer;
            }
            SplitRunsByColor(ref header_footer.runs, settings.propValueColor);

            root.AppendChild(node);
            // Left alignment writes no align element; Center writes "center" and any other value
            // writes "right".
            if (header_footer.alignment != ALIGNMENT.Left) {
                textNode = xmlDoc.CreateElement("align");
                if (header_footer.alignment == ALIGNMENT.Center) {
                    textNode.InnerText = "center";
                }
                else {
                    textNode.InnerText = "right";
                }
                node.AppendChild(textNode);
            }
            if (header_footer.bkColor.Length > 0) {
                textNode = xmlDoc.CreateElement("bkgd");
                textNode.InnerText = header_footer.bkColor;
                node.AppendChild(textNode);
            }
            var runs = header_footer.runs;
            for (int idxRun = 0; idxRun < runs.Count; idxRun++) {
                System.Xml.XmlNode nodeRun = xmlDoc.CreateElement("r");
                node.AppendChild(nodeRun);

                textNode = xmlDoc.CreateElement("fontName");
                textNode.InnerText = runs[idxRun].fontName.ToLower();
                nodeRun.AppendChild(textNode);
                textNode = xmlDoc.CreateElement("fontColor");
                textNode.InnerText = runs[idxRun].fontColor.ToUpper();
                nodeRun.AppendChild(textNode);
                textNode = xmlDoc.CreateElement("fontSize");
                textNode.InnerText = runs[idxRun].fontSize.ToString();
                nodeRun.AppendChild(textNode);
                if (runs[idxRun].bold) {
                    nodeRun.AppendChild(xmlDoc.CreateElement("b"));
                }
                if (runs[idxRun].italic) {
                    nodeRun.AppendChild(xmlDoc.CreateElement("i"));
                }
                if (runs[idxRun].underline) {
                    nodeRun.AppendChild(xmlDoc.CreateElement("u"));
                }
                string txt = runs[idxRun].text_raw;
                txt = txt.Replace(DOMAIN_OR_COMPUTER, settings.domain);
                txt = txt.Replace(USER_NAME, settings.user);
                txt = txt.Replace(COMPUTER_NAME, settings.computerName);
                txt = txt.Replace(CLASSIFICATION_LABEL, settings.propValueText);
                // A run that starts with a digit gets a leading space only when it is the first
                // run or its font size differs from the previous run's.
                if (txt.Length > 0 && IsDigit(txt[0])) {
                    if (idxRun == 0 || runs[idxRun].fontSize != runs[idxRun - 1].fontSize) {
                        txt = " " + txt;
                    }
                }

                textNode = xmlDoc.CreateElement("text");
                var attrText = xmlDoc.CreateAttribute("xml:space");
                attrText.Value = "preserve";
                textNode.Attributes.Append(attrText);
                textNode.InnerText = txt;
                nodeRun.AppendChild(textNode);

                // Here ampersands are doubled before the timestamp is inserted, so ampersands
                // coming from the timestamp stay single in run.text. The XML copy keeps the
                // TIMESTAMP placeholder and single ampersands.
                txt = txt.Replace("&", "&&");
                txt = txt.Replace(TIMESTAMP, settings.timestamp);
                runs[idxRun].text = txt;
            }
        }
        #endregion

        #region Event handlers

        #region Ribbon properties
        /// <summary>
        /// Both property-changing handlers refresh the ribbon through UpdateVisuals: this one when
        /// the group's visibility changes, the next one when the menu's caption changes.
        /// </summary>
        private void adxRibbonGroup1_PropertyChanging(object sender, AddinExpress.MSO.ADXRibbonPropertyChangingEventArgs e) {
            if (e.PropertyType == AddinExpress.MSO.ADXRibbonControlPropertyType.Visible) {
                WriteLog(LogLevel.DEBUG, "Group1_PropertyChanging-Visible");
                UpdateVisuals(false);
            }
        }

        private void adxRibbonMenu1_PropertyChanging(object sender, AddinExpress.MSO.ADXRibbonPropertyChangingEventArgs e) {
            if (e.PropertyType == AddinExpress.MSO.ADXRibbonControlPropertyType.Caption) {
                WriteLog(LogLevel.DEBUG, "PropertyChanging-Caption");
                UpdateVisuals(false);
            }
        }
        #endregion

        #region Ribbon menu
        /// <summary>
        /// True only for .xlsx, .xlsm and the binary Excel 97-2003 and Excel 5 workbook formats;
        /// others, such as CSV or binary .xlsb, return false.
        /// </summary>
        internal bool IsSupportedFormat(Microsoft.Office.Interop.Excel.Workbook doc) {
            Microsoft.Office.Interop.Excel.XlFileFormat docFormat = doc.FileFormat;
            return (doc.FileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLWorkbook ||
                doc.FileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLWorkbookMacroEnabled ||
                doc.FileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel8 ||
                doc.FileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel5);
        }

        /// <summary>
        /// Moving to a label later in mMenuItems counts as downgrading. A current value missing
        /// from the list is placed just past the end, so no move from it counts as downgrading, and
        /// an unknown new value (index -1) never counts either. Example with labels A, B, C: A to C
        /// is true, C to A is false.
        /// </summary>
        bool IsDowngrading(string currentValue, string newValue) {
            lock (mSettingsLock) {
                int currentIndex = mMenuItems.IndexOf(currentValue);
                if (currentIndex == -1) {
                    currentIndex = mMenuItems.Count;
                }
                if (mMenuItems.IndexOf(newValue) > currentIndex) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The menu is rebuilt on each open: one button per label, with ids "__0" to "__n-1", and
        /// the current label marked by image 0 of imageList16. Label buttons are disabled when the
        /// format is unsupported, the workbook is marked final, or reading it failed, since
        /// supportedFormat then stays false. When GetAttributeXml returned a non-empty value, a
        /// separator ("__n") and a remove button ("__n+1", Tag -1) follow. The remove button gets
        /// its click handler even when the label buttons are disabled.
        /// </summary>
        private void adxRibbonMenu1_OnCreate(object sender, AddinExpress.MSO.ADXRibbonCreateMenuEventArgs e) {
            e.Clear();

            string currentValue = string.Empty;
            bool supportedFormat = false;
            Microsoft.Office.Interop.Excel.Workbook doc = null;
            try {
                doc = ExcelApp.ActiveWorkbook;
                string unlabeledReason = string.Empty;
                currentValue = GetAttributeXml(doc, ref unlabeledReason);
                supportedFormat = IsSupportedFormat(doc) && !doc.Final;
            }
            catch (Exception) {
            }
            finally {
                if (doc != null) {
                    //needed for MSI version
                    Marshal.ReleaseComObject(doc);
                }
            }

            lock (mSettingsLock) {
                for (int i = 0; i < mMenuItems.Count; i++) {
                    AddinExpress.MSO.ADXRibbonButton button = new AddinExpress.MSO.ADXRibbonButton(components);
                    button.Caption = mMenuItems[i];
                    button.Id = "__" + i.ToString();
                    button.Ribbons = AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook;
                    if (button.Caption == currentValue) {
                        button.ImageList = imageList16;
                        button.Image = 0;
                        button.ImageTransparentColor = System.Drawing.Color.Fuchsia;
                    }

                    if (!supportedFormat) {
                        button.Enabled = false;
                    }
                    else {
                        button.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonMenu1Button_OnClick);
                    }
                    e.AddControl(button);
                }

                if (currentValue.Length > 0) {
                    AddinExpress.MSO.ADXRibbonMenuSeparator separator = new AddinExpress.MSO.ADXRibbonMenuSeparator(components);
                    separator.Caption = "";
                    separator.Id = "__" + mMenuItems.Count.ToString();
                    e.AddControl(separator);
                    DefineLanguage();
                    AddinExpress.MSO.ADXRibbonButton button2 = new AddinExpress.MSO.ADXRibbonButton(components);
                    button2.Caption = mLangStrings.GetRibbonMenuButtonRemove();
                    button2.Tag = -1;
                    button2.Id = "__" + (mMenuItems.Count + 1).ToString();
                    button2.Ribbons = AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook;
                    button2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonMenu1Button_OnClick);
                    e.AddControl(button2);
                }
            }
        }

        /// <summary>
        /// Passes Excel's main window handle to SetForegroundWindow to bring Excel to the front.
        /// </summary>
        void xlBringToFront() {
            SetForegroundWindow(ExcelApp.Hwnd);
        }

        /// <summary>
        /// True only when both the computer name and the user name equal the configured ones,
        /// compared ordinally and ignoring case.
        /// </summary>
        bool IsOwnerOfClassification(string computerName, string userName) {
            var comparator = StringComparer.OrdinalIgnoreCase;
            lock (mSettingsLock) {
                if (comparator.Compare(mSettingsRaw.computerName, computerName) == 0 && comparator.Compare(mSettingsRaw.userName, userName) == 0) {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #endregion
    }
}

/*
 * Watches the foreground window and loads classification settings for a PowerPoint add-in.
 * ApplySettings parses a length-prefixed binary config file into a label configuration, raw
 * settings and pane settings. It swaps them in under mSettingsLock, rebuilds mMenuItems, sets
 * ribbon and task-pane visibility, and starts or stops mScreenWatermarkTimer. On each pass,
 * CheckScreenWatermark matches the foreground window title to a PowerPoint window and builds JSON
 * for the active presentation's label. It posts that JSON only when it differs from the last one
 * posted. GetNewSettings, HeaderFooterToXml and SplitRunsByColor turn a chosen label into a
 * Settings object plus an XML description of its header, footer and watermark. The ribbon menu is
 * rebuilt from mMenuItems each time it opens.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Timers;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using Microsoft.Vbe.Interop;

using AddinExpress.MSO;
using AddinExpress.PP;

namespace CalroZa
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        private void CheckScreenWatermark()
        {
            // The timer is stopped on entry and restarted only at the end, so no new tick is
            // scheduled while this pass works with COM objects.
            mScreenWatermarkTimer.Stop();
            try
            {
                Directory.CreateDirectory(mScreenWatermarkDir);
                // Nothing is computed or posted unless the signal file exists in the watermark
                // directory; mLastScreenWatermarkContent is left untouched in that case.
                if (File.Exists(mScreenWatermarkSignalName))
                {
                    // parcelContent stays empty unless a matching PowerPoint window and active
                    // presentation are found. The empty string is then compared and posted like
                    // any other content.
                    string parcelContent = string.Empty;
                    string activeWindowTitle = string.Empty;
                    try
                    {
                        // If reading the title throws, the title stays empty and the PowerPoint
                        // branch below is skipped, so an empty parcel results.
                        activeWindowTitle = GetActiveWindowTitle();
                    } catch (Exception e1)
                    {
                        WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-1: " + e1.Message);
                    }
                    // Only changes of the foreground title are logged, which keeps the debug log
                    // from repeating the same title on every tick.
                    if (activeWindowTitle != mActiveWindowTitle)
                    {
                        mActiveWindowTitle = activeWindowTitle;
                        WriteLog(LogLevel.DEBUG, "ActiveWindowTitle: " + activeWindowTitle);
                    }
                    if (activeWindowTitle.Length > 0)
                    {
                        // Only foreground titles ending in "PowerPoint" or "PowerPoint Preview"
                        // are matched against the add-in's document windows; any other title
                        // yields an empty parcel.
                        if (activeWindowTitle.EndsWith("PowerPoint") || activeWindowTitle.EndsWith("PowerPoint Preview"))
                        {
                            Microsoft.Office.Interop.PowerPoint.DocumentWindows windows = null;
                            try
                            {
                                windows = PowerPointApp.Windows;
                                // PowerPoint collections are 1-based, so the loop runs from 1 to
                                // Count inclusive.
                                for (int i = 1; i <= windows.Count; i++)
                                {
                                    Microsoft.Office.Interop.PowerPoint.DocumentWindow w = null;
                                    try
                                    {
                                        w = windows[i];
                                        string caption = w.Caption;
                                        bool match = false;
                                        try
                                        {
                                            // Below HOST_VERSION.V15 the caption is cut at its
                                            // last dot before matching. For example,
                                            // "Q1.report.pptx" becomes "Q1.report", and a caption
                                            // with no dot is left as is.
                                            if (mHostVersion < HOST_VERSION.V15)
                                            {
                                                int dotLastIndex = caption.LastIndexOf('.');
                                                if (dotLastIndex != -1)
                                                {
                                                    caption = caption.Remove(dotLastIndex);
                                                }
                                            }
                                            // Matching is a plain prefix test against the
                                            // foreground title. A caption that is a prefix of
                                            // another window's title can therefore match that
                                            // window too.
                                            if (activeWindowTitle.StartsWith(caption))
                                            {
                                                match = true;
                                            }
                                        }
                                        catch (Exception e2)
                                        {
                                            WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-caption: " + e2.Message);
                                        }
                                        if (match)
                                        {
                                            Microsoft.Office.Interop.PowerPoint.Presentation doc = null;
                                            try
                                            {
                                                // The label is read from ActivePresentation, not
                                                // from the matched window's own presentation; the
                                                // window match only decides whether to look at all.
                                                doc = PowerPointApp.ActivePresentation;
                                                if (doc != null)
                                                {
                                                    INTEGRATION_TYPE integration;
                                                    // The integration type is copied under the lock so
                                                    // IsMislabeled works with one consistent value even
                                                    // if ApplySettings swaps settings meanwhile.
                                                    lock (mSettingsLock) {
                                                        integration = mIntegration;
                                                        CLASSIFICATION_STATUS classificationStatus = mClassificationStatus;
                                                    }
                                                    string currentValue;
                                                    string currentValueColor;
                                                    List<string> currentValueVariants = new List<string>();
                                                    string mlpp;
                                                    string mlvCategoriesTagCSV;

                                                    // When IsMislabeled reports true, the label it
                                                    // returned is replaced by the fixed text
                                                    // "Mislabelled file", with no color, and that text
                                                    // is also added to the variants.
                                                    if (IsMislabeled(integration, doc,
                                                        out currentValue, out currentValueColor, out currentValueVariants, out mlpp, out mlvCategoriesTagCSV)) {
                                                        currentValueVariants.Add("Mislabelled file");
                                                        currentValue = "Mislabelled file";
                                                        currentValueColor = string.Empty;
                                                    }
                                                    parcelContent = CreateJSONContent(doc.FullName, currentValue, currentValueColor, currentValueVariants,
                                                        mlpp, mlvCategoriesTagCSV, "", false);
                                                }
                                            }
                                            catch (Exception e3)
                                            {
                                                WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-2: " + e3.Message);
                                            }
                                            finally
                                            {
                                                if (doc != null)
                                                {
                                                    // Each COM object obtained here is released in a
                                                    // finally block, so a failed read still drops the
                                                    // reference to the presentation.
                                                    Marshal.ReleaseComObject(doc);
                                                }
                                            }
                                            // The loop stops at the first window whose caption
                                            // matches, whether or not a presentation was read.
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
                                        {
                                            // Window objects taken from the collection are
                                            // released on every iteration, matched or not.
                                            Marshal.ReleaseComObject(w);
                                        }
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
                                {
                                    Marshal.ReleaseComObject(windows);
                                }
                            }
                        }
                    }
                    // Posting happens only when the content changed since the last post. For
                    // example, three ticks with identical JSON post once, and a later switch to a
                    // non-PowerPoint window posts the empty string once.
                    if (!mShuttingDown && mLastScreenWatermarkContent != parcelContent)
                    {
                        PostActiveWindowInfo(parcelContent); 
                        mLastScreenWatermarkContent = parcelContent;
                        WriteLog(LogLevel.DEBUG, "CheckScreenWatermark: " + "Parcel content: " + parcelContent);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure stores a sentinel instead of the real content, so the next successful
                // pass differs from it and posts again.
                mLastScreenWatermarkContent = "FailedToWrite";
                WriteLog(LogLevel.EXCEPTION, "CheckScreenWatermark-0: " + ex.Message);
            }
            // The timer restarts only while ApplySettings has asked for it, the add-in is not
            // shutting down and mPluginState is 0.
            if (mScreenWatermarkTimerShouldRun && !mShuttingDown && mPluginState == 0)
            {
                mScreenWatermarkTimer.Start();
            } else
            {
                // Storing this sentinel means that when the timer is later restarted, the first
                // pass sees a difference and posts fresh content.
                mLastScreenWatermarkContent = "shuttingDownOrStatusOFF";
            }
        }

        private void ApplySettings()
        {
            // With the plugin OFF, the ribbon group is hidden and the timer is stopped before any
            // file is read; UpdateVisuals is not called on this path.
            if (mPluginState == PLUGIN_STATUS.OFF) {
                mClassificationStatus = CLASSIFICATION_STATUS.OFF;
                adxRibbonGroup1.Visible = false;
                mScreenWatermarkTimer.Stop();
                return;
            }
            // Calls within 5000 ms of the last accepted one are ignored. The int subtraction cast
            // to uint handles TickCount wrapping: a previous value of 2147483000 and a current
            // value of -2147483000 give 1296, which is less than 5000, so the call returns. A
            // stored value of 0 means no call was accepted yet.
            long timeStampCurrent = Environment.TickCount;
            if (mTimeStampConfigFile != 0 && unchecked((uint)((int)timeStampCurrent - (int)mTimeStampConfigFile)) < 5000)
            {
                return;
            }
            // The timestamp is recorded before the file is read, so a failed read also blocks
            // another attempt for five seconds.
            mTimeStampConfigFile = timeStampCurrent;

            // The log level is rebuilt on every accepted call, so deleting the DEBUG file next to
            // the add-in DLL turns debug logging back off at the next call.
            LogLevel logLevel = LogLevel.EXCEPTION | LogLevel.INFO;
            if (File.Exists(Path.Combine(mAddinDllDirectory, "DEBUG")))
            {
                logLevel |= LogLevel.DEBUG;
            }
            mLogLevel = logLevel;

            // An ONSAVEDISABLED file in the add-in directory turns on-save inspection off; its
            // absence turns it back on.
            if (File.Exists(Path.Combine(mAddinDllDirectory, "ONSAVEDISABLED")))
            {
                mOnSaveInspectionEnabled = false;
                WriteLog(LogLevel.DEBUG, "ApplySettings: ONSAVE inspection disabled");
            }
            else
            {
                mOnSaveInspectionEnabled = true;
                WriteLog(LogLevel.DEBUG, "ApplySettings: ONSAVE inspection enabled");
            }

            string fileName = mAddinsRootDirectory + "\\" + mConfigFileName;
            bool ret = false;
            // The file is read up to ten times. Missing files, missing directories and
            // IndexOutOfRangeException end the loop at once. Any other exception, such as a
            // sharing violation or an argument error from a short buffer, sleeps one second and
            // retries.
            for (int iAttempts = 0; iAttempts < 10; iAttempts++)
            {
                try
                {
                    byte[] settingsBytes = File.ReadAllBytes(fileName);
                    // Layout, in machine byte order: an int32 total length, a uint32 integration,
                    // five uint32 fields, port, allow-override flag and option, force-justify flag
                    // and option, owner-only flag, then two int32-length-prefixed UTF-8 XML
                    // strings starting at offset 52.
                    int localIndex = settingsBytes.Length;
                    if (localIndex < 4)
                    {
                        WriteLog(LogLevel.INFO, "ApplySettings: config file is corrupted !!!");
                        break;
                    }
                    // The first four bytes must equal the file length. For example, a 300-byte
                    // file must start with the int32 value 300. A mismatch is reported as
                    // IndexOutOfRangeException, so it is not retried.
                    if (BitConverter.ToInt32(settingsBytes, 0) != localIndex)
                    {
                        WriteLog(LogLevel.INFO, "ApplySettings: config file is broken !!!");
                        throw new IndexOutOfRangeException();
                    }
                    localIndex = 4;

                    UInt32 integration = BitConverter.ToUInt32(settingsBytes, localIndex); localIndex += 4;
                    // Integration values above 5 are rejected as out of range and not retried.
                    if (integration > 5)
                    {
                        WriteLog(LogLevel.INFO, "ApplySettings: wrong integration: " + integration.ToString());
                        throw new IndexOutOfRangeException();
                    }
                    INTEGRATION_TYPE mNewIntegration = (INTEGRATION_TYPE)integration;
                    WriteLog(LogLevel.INFO, "ApplySettings: integration = " + mNewIntegration.ToString());
                    // BJ is treated as DISABLED. UNDEFINED leaves the loop without success, which
                    // triggers the fallback after the loop.
                    if (mNewIntegration == INTEGRATION_TYPE.BJ)
                    {
                        mNewIntegration = INTEGRATION_TYPE.DISABLED;
                    } else if (mNewIntegration == INTEGRATION_TYPE.UNDEFINED)
                    {
                        break;
                    }

                    bool adhoc = false;

                    // The field at offset 8 is skipped, and the one at 12 on the next line; only
                    // the field at offset 16 (adhoc) is read from this group.
                    localIndex += 4; // keepPreviousOwnerSignature
                    localIndex += 4; // removeHeadingsFootersWatermark
                    // Convert.ToBoolean on a uint is true for any nonzero value, so 2 counts as
                    // enabled just like 1.
                    adhoc = Convert.ToBoolean(BitConverter.ToUInt32(settingsBytes, localIndex)); localIndex += 4; // enableReclassificationWithJustification
                    localIndex += 4; // audit
                    localIndex += 4; // bypassUsers
                    mServerPort = BitConverter.ToUInt32(settingsBytes, localIndex); localIndex += 4;
                    mAllowOverrideClassification = Convert.ToBoolean(BitConverter.ToUInt32(settingsBytes, localIndex)); localIndex += 4;
                    mAllowOverrideClassificationOpt = BitConverter.ToUInt32(settingsBytes, localIndex); localIndex += 4;
                    mForceUserToJustify = Convert.ToBoolean(BitConverter.ToUInt32(settingsBytes, localIndex)); localIndex += 4;
                    mForceUserToJustifyOpt = BitConverter.ToUInt32(settingsBytes, localIndex); localIndex += 4;
                    mOwnerOnly = Convert.ToBoolean(BitConverter.ToUInt32(settingsBytes, localIndex)); localIndex += 4;

                    // The length prefix gives the byte count of the UTF-8 XML that follows;
                    // localIndex then moves past it to the second length prefix.
                    int length = BitConverter.ToInt32(settingsBytes, localIndex); localIndex += 4;
                    string classificationCfgXml = Encoding.UTF8.GetString(settingsBytes, localIndex, length); localIndex += length;
                    // Both XML strings are parsed into new objects before anything shared is
                    // changed, so a parse exception leaves the current settings in place.
                    ClassificationConfig newClassificationCfg = ClassificationCfgFromXML(classificationCfgXml);
                    WriteLog(LogLevel.DEBUG, "ApplySettings: classificationCfgXml = " + classificationCfgXml);

                    length = BitConverter.ToInt32(settingsBytes, localIndex); localIndex += 4;
                    string classificationSettingsXml = Encoding.UTF8.GetString(settingsBytes, localIndex, length);

                    SettingsRaw newSettingsRaw;
                    PaneSettings newPaneSettings;
                    bool forceCorrectClassification;
                    SettingsRawFromXML(classificationSettingsXml, out newSettingsRaw
                                    , out newPaneSettings, out forceCorrectClassification);
                    WriteLog(LogLevel.DEBUG, "ApplySettings: classificationSettingsXml = " + classificationSettingsXml);

                    // The pane is enabled first and then disabled below unless ELVEDOR settings
                    // turn it on.
                    adxPowerPointTaskPanesCollectionItem1.Enabled = true;

                    if (mNewIntegration == INTEGRATION_TYPE.ELVEDOR)
                    {
                        // Status comes from the two flags in the settings XML. forceUser plus
                        // dlpBased gives FORCEUSER_AND_AGENT, forceUser alone gives FORCEUSER,
                        // dlpBased alone gives AGENT, and neither gives OFF.
                        CLASSIFICATION_STATUS newClassificationStatus = CLASSIFICATION_STATUS.OFF;
                        if (newSettingsRaw.forceUser.enabled)
                        {
                            if (newSettingsRaw.dlpBased.enabled)
                            {
                                newClassificationStatus = CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT;
                            }
                            else
                            {
                                newClassificationStatus = CLASSIFICATION_STATUS.FORCEUSER;
                            }
                        }
                        else if (newSettingsRaw.dlpBased.enabled)
                        {
                            newClassificationStatus = CLASSIFICATION_STATUS.AGENT;
                        }
                        // ADHOC_ONLY is chosen only when neither forced nor DLP-based
                        // classification is on but the adhoc flag from the binary header is set.
                        if (adhoc && newClassificationStatus == CLASSIFICATION_STATUS.OFF)
                        {
                            newClassificationStatus = CLASSIFICATION_STATUS.ADHOC_ONLY;
                        }
                        if (newClassificationStatus == CLASSIFICATION_STATUS.OFF)
                        {
                            adxRibbonGroup1.Visible = false;
                            adxPowerPointTaskPanesCollectionItem1.Enabled = false;
                        }
                        // All shared settings are swapped together under mSettingsLock, so readers
                        // such as GetPaneSettings, GetClassificationValueData, IsDowngrading and
                        // the menu builder never see a mix of old and new values.
                        lock (mSettingsLock)
                        {
                            SetFunctionality(mNewIntegration);
                            mAdhoc = adhoc;
                            mClassificationStatus = newClassificationStatus;
                            mClassificationCfg = newClassificationCfg;
                            mSettingsRaw = newSettingsRaw;
                            mPaneSettings = newPaneSettings;
                            // The task pane stays enabled only when pane settings are enabled and
                            // at least one of the classified or unclassified cases is enabled;
                            // otherwise its position is not touched.
                            if (!mPaneSettings.enabled || !(mPaneSettings.ifClassified.enabled || mPaneSettings.ifUnclassified.enabled))
                            {
                                adxPowerPointTaskPanesCollectionItem1.Enabled = false;
                            } else
                            {
                                adxPowerPointTaskPanesCollectionItem1.Position = mPaneSettings.position;
                            }
                            // Menu items are rebuilt in the order of mainLabelValues.
                            // IsDowngrading compares positions in this list, so that order carries
                            // meaning.
                            mMenuItems.Clear();
                            if (mClassificationStatus != CLASSIFICATION_STATUS.OFF)
                            {
                                foreach (ClassificationValue cv in newClassificationCfg.mainLabelValues)
                                {
                                    mMenuItems.Add(cv.name);
                                }
                            }
                            // The ribbon group is shown only for adhoc mode with at least one
                            // label to offer.
                            if (mAdhoc && mMenuItems.Count > 0)
                            {
                                adxRibbonGroup1.Visible = true;
                            }
                            else
                            {
                                adxRibbonGroup1.Visible = false;
                            }
                        }
                    }
                    else if (mNewIntegration == INTEGRATION_TYPE.DISABLED)
                    {
                        // For DISABLED the raw and pane settings are not replaced, only the
                        // functionality, status, label configuration and the force-correct flag.
                        adxRibbonGroup1.Visible = false;
                        adxPowerPointTaskPanesCollectionItem1.Enabled = false;
                        lock (mSettingsLock)
                        {
                            SetFunctionality(mNewIntegration);
                            mClassificationStatus = CLASSIFICATION_STATUS.OFF;
                            mClassificationCfg = newClassificationCfg;
                            mForceCorrectClassification = false;
                        }
                    }
                    else
                    {
                        // The remaining integration types keep the force-correct flag parsed from
                        // the settings XML, while the ribbon group and pane stay hidden.
                        adxRibbonGroup1.Visible = false;
                        adxPowerPointTaskPanesCollectionItem1.Enabled = false;
                        lock (mSettingsLock)
                        {
                            SetFunctionality(mNewIntegration);
                            mClassificationStatus = CLASSIFICATION_STATUS.OFF;
                            mClassificationCfg = newClassificationCfg;
                            mForceCorrectClassification = forceCorrectClassification;
                        }
                    }

                    // The timer runs only while mIntegration is not DISABLED and the add-in is not
                    // shutting down. mScreenWatermarkTimerShouldRun records this choice for the
                    // restart check in CheckScreenWatermark.
                    if (mIntegration != INTEGRATION_TYPE.DISABLED && !mShuttingDown)
                    {
                        mScreenWatermarkTimerShouldRun = true;
                        mScreenWatermarkTimer.Start();
                    } else
                    {
                        mScreenWatermarkTimerShouldRun = false;
                        mScreenWatermarkTimer.Stop();
                    }

                    ret = true;
                }
                catch (Exception e)
                {
                    // These three exception types cannot be cured by waiting, so they end the loop
                    // with ret still false.
                    if (e is FileNotFoundException || e is DirectoryNotFoundException || e is IndexOutOfRangeException)
                    {
                        WriteLog(LogLevel.EXCEPTION, "ApplySettings: " + e.Message);
                        break;
                    } else
                    {
                        Thread.Sleep(1000);
                        continue;
                    }
                }
                // Reached after a successful parse, so the retry loop ends after one good read.
                break;
            }
            // Any failed or abandoned read resets integration to UNDEFINED and classification to
            // OFF. It also hides the ribbon group and stops the timer, even if a previous call had
            // loaded valid settings.
            if (!ret)
            {
                lock (mSettingsLock)
                {
                    mIntegration = INTEGRATION_TYPE.UNDEFINED;
                    mClassificationStatus = CLASSIFICATION_STATUS.OFF;
                }
                adxRibbonGroup1.Visible = false;
                mScreenWatermarkTimer.Stop();
            }
            // Visuals are refreshed after both success and failure, but not on the early OFF or
            // throttled returns.
            UpdateVisuals();
        }

        internal void WriteLog(LogLevel level, string data)
        {
            // mLogLevel is a bit mask; a message is written only when its level bit is set. For
            // example, a DEBUG message is dropped unless the DEBUG file was present at the last
            // ApplySettings.
            if ((mLogLevel & level) == 0)
                return;
            // The lock serializes appends from the timer and UI paths. Failures to open or write
            // the log file are swallowed, so logging does not throw into callers.
            lock (mLogFileLocker)
            {
                try
                {
                    using (StreamWriter sw = File.AppendText(mLogFileName))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + " " + level.ToString() + " " + data);
                        sw.Close();
                    }
                }
                catch (Exception e)
                { }
            }
        }

        /// <summary>
        /// Converts "#RRGGBB" or "RRGGBB" into an int with red in the low byte, the layout Office
        /// color values use. For example, "#FF8000" is reordered to "0080FF", which parses to
        /// 33023.
        /// </summary>
        internal static int ColorHexStrToInt(string color)
        {
            // The length check runs before the '#' is trimmed. "#12345" passes it, then fails in
            // Substring, and the catch returns 0. Invalid hex also returns 0, which is
            // indistinguishable from black.
            if (color.Length < 6)
            {
                return 0;
            }
            int ret = 0;
            try
            {
                color = color.TrimStart('#');
                string sR = color.Substring(0, 2);
                string sG = color.Substring(2, 2);
                string sB = color.Substring(4, 2);
                color = sB + sG + sR;
                ret = Int32.Parse(color, NumberStyles.HexNumber);
            }
            catch (Exception e)
            { }
            return ret;
        }

        /// <summary>
        /// Reverse of ColorHexStrToInt. "X6" pads to six digits, and the bytes are swapped back, so
        /// 33023 gives "0080FF" and then "FF8000". Only the first six digits are used, so only
        /// values up to 0xFFFFFF round-trip.
        /// </summary>
        private string ColorIntToHexStr(int color)
        {
            string ret = string.Empty;
            try
            {
                string hexColor = color.ToString("X6");
                string sR = hexColor.Substring(0, 2);
                string sG = hexColor.Substring(2, 2);
                string sB = hexColor.Substring(4, 2);
                ret = sB + sG + sR;
            }
            catch (Exception e)
            { }
            return ret;
        }

        /// <summary>
        /// Returns the pane settings read under mSettingsLock, so the value is never one being
        /// replaced halfway by ApplySettings.
        /// </summary>
        internal PaneSettings GetPaneSettings()
        {
            lock (mSettingsLock)
            {
                return mPaneSettings;
            }
        }

        /// <summary>
        /// Looks up a label by exact, case-sensitive name in mainLabelValues. An unknown name,
        /// including the empty string, yields a default-constructed ClassificationValue rather than
        /// null.
        /// </summary>
        internal ClassificationValue GetClassificationValueData(string value)
        {
            lock (mSettingsLock)
            {
                foreach (ClassificationValue cv in mClassificationCfg.mainLabelValues)
                {
                    if (value == cv.name)
                        return cv;
                }
            }
            return new ClassificationValue();
        }

        /// <summary>
        /// Picks the 64-bit or 32-bit helper by pointer size. An exception or an empty result falls
        /// back to the local time, formatted with the installed UI culture.
        /// </summary>
        private string GetOSTimestamp()
        {
            string timestamp = null;
            try
            {
                if (IntPtr.Size == 8)
                {
                    timestamp = GetOSTimestamp64();
                }
                else
                {
                    timestamp = GetOSTimestamp32();
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "GetOSTimestamp: " + e.Message);
            }
            if (timestamp == null || timestamp.Length == 0)
            {
                timestamp = DateTime.Now.ToString(CultureInfo.InstalledUICulture);
            }
            return timestamp;
        }

        /// <summary>
        /// Only the space character counts as blank; tabs or other whitespace make the string
        /// non-blank. An empty string is blank.
        /// </summary>
        private bool IsBlank(string str)
        {
            foreach (char c in str)
            {
                if (c != ' ')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Splits runs so that each CLASSIFICATION_LABEL placeholder sits in its own run colored
        /// propValueColor. Writing P for the placeholder, a run "A P PB" becomes "A ", a colored "P
        /// P" and "B", because space-only gaps between placeholders are merged into the colored
        /// run. A color of -1 leaves the runs unchanged.
        /// </summary>
        private void SplitRunsByColor(ref List<Run> runs, int propValueColor)
        {
            if (propValueColor == -1)
                return;

            List<Run> splittedRuns = new List<Run>();
            foreach (Run run in runs)
            {
                // Runs already in the label color are kept whole, since coloring their
                // placeholders would change nothing.
                if (propValueColor != run.fontColor)
                {
                    bool propValueColored = false;
                    int startFrom = 0;
                    do
                    {
                        int propValueIdx = run.text_raw.IndexOf(CLASSIFICATION_LABEL, startFrom);
                        if (propValueIdx == -1)
                        {
                            // When no placeholder was found at all, the original run is kept as
                            // is; this includes an empty run, because the do-while body executes
                            // once.
                            if (startFrom == 0)
                            {
                                splittedRuns.Add(run);
                            } else
                            {
                                string tmpText = run.text_raw.Substring(startFrom);
                                // Trailing text made only of spaces is appended to the last split
                                // run instead of forming a separate run.
                                if (IsBlank(tmpText))
                                {
                                    splittedRuns[splittedRuns.Count - 1].text_raw += tmpText;
                                }
                                else
                                {
                                    Run runStripped = run.Clone();
                                    runStripped.text_raw = tmpText;
                                    splittedRuns.Add(runStripped);
                                }
                            }
                            break;
                        }
                        string tmpTextBeforePropValueIdx = string.Empty;
                        if (propValueIdx > startFrom)
                        {
                            string tmpText = run.text_raw.Substring(startFrom, (propValueIdx - startFrom));
                            if (IsBlank(tmpText))
                            {
                                tmpTextBeforePropValueIdx = tmpText;
                            } else
                            {
                                Run runWithoutPropValue = run.Clone();
                                runWithoutPropValue.text_raw = tmpText;
                                splittedRuns.Add(runWithoutPropValue);
                                // Non-blank text between placeholders ends the current colored
                                // run, so the next placeholder starts a new colored run.
                                propValueColored = false;
                            }
                        }
                        tmpTextBeforePropValueIdx += CLASSIFICATION_LABEL;
                        if (propValueColored)
                        {
                            splittedRuns[splittedRuns.Count - 1].text_raw += tmpTextBeforePropValueIdx;
                        } else
                        {
                            Run runWithPropValue = run.Clone();
                            runWithPropValue.text_raw = tmpTextBeforePropValueIdx;
                            runWithPropValue.fontColor = propValueColor;
                            splittedRuns.Add(runWithPropValue);
                            propValueColored = true;
                        }
                        // The scan continues after the placeholder; when the placeholder ends the
                        // text, the loop stops with no trailing run.
                        startFrom = propValueIdx + CLASSIFICATION_LABEL.Length;
                    } while (startFrom < run.text_raw.Length);
                }
                else
                {
                    splittedRuns.Add(run);
                }
            }
            // The caller's list is replaced with the new one through the ref parameter.
            runs = splittedRuns;
        }

        private void SplitUsernameIntoDomainAndUser(string userName, out string domain, out string user)
        {
            int backslashIdx = userName.IndexOf('\\');
            if (backslashIdx == -1)
            {
                domain = string.Empty; // take computer domain
                user = userName;
            }
            else
            {
                domain = userName.Substring(0, backslashIdx);
                int nextAfterBackslash = backslashIdx + 1;
                user = nextAfterBackslash < userName.Length ? userName.Substring(nextAfterBackslash) : string.Empty;
            }
            if (domain == string.Empty)
            {
                domain = mSettingsRaw.computerName;
            }
        }

        /// <summary>
        /// Builds the Settings for a label and returns, through settingsXml, the XML describing it.
        /// When limited is true, header, footer, watermark and label color are not taken from the
        /// raw settings.
        /// </summary>
        private Settings GetNewSettings(string propValue, out string settingsXml, Originator origin, bool limited = false)
        {
            Settings settings = new Settings();

            if (!limited) {
                // The header and footer come from the adhoc, forced-user or DLP-based section
                // according to origin; any other origin, including Agent, uses the DLP-based
                // section. They are cloned before use, and HeaderFooterToXml later replaces their
                // run lists.
                if (origin == Originator.Adhoc)
                {
                    settings.header = mSettingsRaw.adhoc.header.Clone();
                    settings.footer = mSettingsRaw.adhoc.footer.Clone();
                }
                else if (origin == Originator.ForcedUser)
                {
                    settings.header = mSettingsRaw.forceUser.header.Clone();
                    settings.footer = mSettingsRaw.forceUser.footer.Clone();
                }
                else
                {
                    settings.header = mSettingsRaw.dlpBased.header.Clone();
                    settings.footer = mSettingsRaw.dlpBased.footer.Clone();
                }

                settings.watermark = mSettingsRaw.watermark.Clone();
                settings.DeduceProcType();
            }

            settings.customPropName = mSettingsRaw.customPropName;
            settings.computerName = mSettingsRaw.computerName;
            // An Agent origin is recorded as user "System" on the configured computer rather than
            // as the logged-on user.
            if (origin == Originator.Agent)
            {
                settings.userName = "System";
                settings.user = settings.userName;
                settings.domain = mSettingsRaw.computerName;
            }
            else
            {
                settings.userName = mSettingsRaw.userName;
                SplitUsernameIntoDomainAndUser(settings.userName, out settings.domain, out settings.user);
            }
            settings.propValue = propValue;
            // An unknown label still yields a default value entry, so propValueText gets that
            // default's text.
            ClassificationValue valueData = GetClassificationValueData(propValue);
            settings.propValueText = valueData.text;
            if (!limited)
            {
                settings.propValueColor = valueData.colors.WDColor;
            }
            settings.timestamp = GetOSTimestamp();

            // Each call gets a new GUID, wrapped in braces, so two classifications with the same
            // label still differ in the guid element.
            string guid = System.Guid.NewGuid().ToString();
            settings.guid = "{" + guid + "}";

            XmlDocument xmlDoc = new XmlDocument();
            // The root element is named by mAttributeInternal. Its children come in fixed order:
            // attrValue, customPropName, timestamp, userName, computerName, guid, then optional
            // hdr, ftr and wm.
            XmlNode rootNode = xmlDoc.CreateElement(mAttributeInternal);
            xmlDoc.AppendChild(rootNode);
            XmlNode nodeValue = xmlDoc.CreateElement("attrValue");
            // xml:space="preserve" keeps leading and trailing spaces of the label value when the
            // XML is read back.
            XmlAttribute attr = xmlDoc.CreateAttribute("xml:space");
            attr.Value = "preserve";
            nodeValue.Attributes.Append(attr);
            nodeValue.InnerText = settings.propValue;
            rootNode.AppendChild(nodeValue);
            nodeValue = xmlDoc.CreateElement("customPropName");
            nodeValue.InnerText = settings.customPropName;
            rootNode.AppendChild(nodeValue);
            nodeValue = xmlDoc.CreateElement("timestamp");
            nodeValue.InnerText = settings.timestamp;
            rootNode.AppendChild(nodeValue);
            nodeValue = xmlDoc.CreateElement("userName");
            nodeValue.InnerText = settings.userName;
            rootNode.AppendChild(nodeValue);
            nodeValue = xmlDoc.CreateElement("computerName");
            nodeValue.InnerText = settings.computerName;
            rootNode.AppendChild(nodeValue);
            nodeValue = xmlDoc.CreateElement("guid");
            nodeValue.InnerText = settings.guid;
            rootNode.AppendChild(nodeValue);

            if (settings.header.enabled)
            {
                HeaderFooterToXml(settings, xmlDoc, true);
            }
            if (settings.footer.enabled)
            {
                HeaderFooterToXml(settings, xmlDoc, false);
            }

            // A watermark is either an image, described by an empty image marker followed by hash,
            // width and height siblings, or text with font, color and layout fields.
            if (settings.watermark.enabled)
            {
                XmlNode wmNode = xmlDoc.CreateElement("wm");
                rootNode.AppendChild(wmNode);
                if (settings.watermark.image)
                {
                    nodeValue = xmlDoc.CreateElement("image");
                    wmNode.AppendChild(nodeValue);
                    nodeValue = xmlDoc.CreateElement("hash");
                    nodeValue.InnerText = settings.watermark.imageHash;
                    wmNode.AppendChild(nodeValue);
                    nodeValue = xmlDoc.CreateElement("width");
                    nodeValue.InnerText = settings.watermark.imageWidth.ToString();
                    wmNode.AppendChild(nodeValue);
                    nodeValue = xmlDoc.CreateElement("height");
                    nodeValue.InnerText = settings.watermark.imageHeight.ToString();
                    wmNode.AppendChild(nodeValue);
                }
                else
                {
                    nodeValue = xmlDoc.CreateElement("fontName");
                    // Font names are stored in lower case, and the color is stored as RRGGBB via
                    // ColorIntToHexStr.
                    nodeValue.InnerText = settings.watermark.fontName.ToLower();
                    wmNode.AppendChild(nodeValue);
                    nodeValue = xmlDoc.CreateElement("fontColor");
                    nodeValue.InnerText = ColorIntToHexStr(settings.watermark.fontColor);
                    wmNode.AppendChild(nodeValue);
                    // The b and i elements are written only for msoTrue; false and mixed states
                    // leave them out.
                    if (settings.watermark.bold == MsoTriState.msoTrue)
                    {
                        wmNode.AppendChild(xmlDoc.CreateElement("b"));
                    }
                    if (settings.watermark.italic == MsoTriState.msoTrue)
                    {
                        wmNode.AppendChild(xmlDoc.CreateElement("i"));
                    }
                    nodeValue = xmlDoc.CreateElement("fontSize");
                    nodeValue.InnerText = settings.watermark.fontSize.ToString();
                    wmNode.AppendChild(nodeValue);
                    nodeValue = xmlDoc.CreateElement("rotation");
                    nodeValue.InnerText = settings.watermark.rotation.ToString();
                    wmNode.AppendChild(nodeValue);
                    nodeValue = xmlDoc.CreateElement("transparency");
                    nodeValue.InnerText = settings.watermark.transparency.ToString();
                    wmNode.AppendChild(nodeValue);

                    // The XML text keeps the TIMESTAMP placeholder unexpanded, since the timestamp
                    // has its own element. Only the domain, user, computer and label placeholders
                    // are replaced before it is written.
                    string textWithoutTimestamp = settings.watermark.text_raw;
                    textWithoutTimestamp = textWithoutTimestamp.Replace(DOMAIN_OR_COMPUTER, settings.domain);
                    textWithoutTimestamp = textWithoutTimestamp.Replace(USER_NAME, settings.user);
                    textWithoutTimestamp = textWithoutTimestamp.Replace(COMPUTER_NAME, settings.computerName);
                    textWithoutTimestamp = textWithoutTimestamp.Replace(CLASSIFICATION_LABEL, settings.propValueText);
                    nodeValue = xmlDoc.CreateElement("text");
                    attr = xmlDoc.CreateAttribute("xml:space");
                    attr.Value = "preserve";
                    nodeValue.Attributes.Append(attr);
                    nodeValue.InnerText = textWithoutTimestamp;
                    wmNode.AppendChild(nodeValue);
                    // The display text used for the watermark gets the timestamp and then doubled
                    // ampersands. Neither change is written to the XML.
                    textWithoutTimestamp = textWithoutTimestamp.Replace(TIMESTAMP, settings.timestamp);
                    textWithoutTimestamp = textWithoutTimestamp.Replace("&", "&&");
                    settings.watermark.text = textWithoutTimestamp;
                }
            }

            settingsXml = rootNode.OuterXml;
            return settings;
        }

        /// <summary>
        /// Appends an hdr or ftr element to the root. It first splits the runs so the label
        /// placeholder carries the label color, then writes alignment, background and one r element
        /// per run.
        /// </summary>
        private void HeaderFooterToXml(Settings settings, XmlDocument xmlDoc, bool header)
        {
            XmlElement rootNode = xmlDoc.DocumentElement;
            HeaderFooterSettings settingsHeaderFooter = null;
            XmlNode node = null;
            XmlNode inner = null;
            if (header)
            {
                node = xmlDoc.CreateElement("hdr");
                settingsHeaderFooter = settings.header;
            }
            else
            {
                node = xmlDoc.CreateElement("ftr");
                settingsHeaderFooter = settings.footer;
            }
            
            // Splitting happens before the runs are written, so each placeholder's run already
            // carries the label color in the XML.
            SplitRunsByColor(ref settingsHeaderFooter.runs, settings.propValueColor);
            rootNode.AppendChild(node);

            // Left alignment is the default and writes no align element; any alignment other than
            // Left or Center is written as "right".
            if (settingsHeaderFooter.alignment != ALIGNMENT.Left)
            {
                inner = xmlDoc.CreateElement("align");
                if (settingsHeaderFooter.alignment == ALIGNMENT.Center)
                {
                    inner.InnerText = "center";
                } else
                {
                    inner.InnerText = "right";
                }
                node.AppendChild(inner);
            }
            // A background color is written only when the string is non-empty.
            if (settingsHeaderFooter.bkColor.Length > 0)
            {
                inner = xmlDoc.CreateElement("bkgd");
                inner.InnerText = settingsHeaderFooter.bkColor;
                node.AppendChild(inner);
            }


            foreach (Run run in settingsHeaderFooter.runs)
            {
                XmlNode runNode = xmlDoc.CreateElement("r");
                node.AppendChild(runNode);
                inner = xmlDoc.CreateElement("fontName");
                inner.InnerText = run.fontName.ToLower();
                runNode.AppendChild(inner);
                inner = xmlDoc.CreateElement("fontColor");
                inner.InnerText = ColorIntToHexStr(run.fontColor);
                runNode.AppendChild(inner);
                inner = xmlDoc.CreateElement("fontSize");
                inner.InnerText = run.fontSize.ToString();
                runNode.AppendChild(inner);
                // The b, i and u elements are present only for msoTrue; any other tri-state value
                // omits them.
                if (run.bold == MsoTriState.msoTrue)
                {
                    runNode.AppendChild(xmlDoc.CreateElement("b"));
                }

                if (run.italic == MsoTriState.msoTrue)
                {
                    runNode.AppendChild(xmlDoc.CreateElement("i"));
                }
                
                if (run.underline == MsoTriState.msoTrue)
                {
                    runNode.AppendChild(xmlDoc.CreateElement("u"));
                }
                
                // As with the watermark, the XML keeps the TIMESTAMP placeholder while the other
                // four placeholders are replaced.
                string textWithoutTimestamp = run.text_raw;
                textWithoutTimestamp = textWithoutTimestamp.Replace(DOMAIN_OR_COMPUTER, settings.domain);
                textWithoutTimestamp = textWithoutTimestamp.Replace(USER_NAME, settings.user);
                textWithoutTimestamp = textWithoutTimestamp.Replace(COMPUTER_NAME, settings.computerName);
                textWithoutTimestamp = textWithoutTimestamp.Replace(CLASSIFICATION_LABEL, settings.propValueText);
                inner = xmlDoc.CreateElement("text");
                XmlAttribute attr = xmlDoc.CreateAttribute("xml:space");
                attr.Value = "preserve";
                inner.Attributes.Append(attr);
                inner.InnerText = textWithoutTimestamp;
                runNode.AppendChild(inner);
                // Here ampersands are doubled before the timestamp is inserted, so an ampersand
                // inside the timestamp stays single in the run's display text.
                textWithoutTimestamp = textWithoutTimestamp.Replace("&", "&&");
                textWithoutTimestamp = textWithoutTimestamp.Replace(TIMESTAMP, settings.timestamp);
                run.text = textWithoutTimestamp;
            }
        }

        /// <summary>
        /// Any change to the group's Visible property refreshes the visuals; other property changes
        /// are ignored.
        /// </summary>
        private void adxRibbonGroup1_PropertyChanging(object sender, AddinExpress.MSO.ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == AddinExpress.MSO.ADXRibbonControlPropertyType.Visible)
            {
                WriteLog(LogLevel.DEBUG, "Group1_PropertyChanging-Visible");
                UpdateVisuals();
            }
        }

        /// <summary>
        /// Same as for the group: only Visible changes on the menu trigger UpdateVisuals.
        /// </summary>
        private void adxRibbonMenu1_PropertyChanging(object sender, AddinExpress.MSO.ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == AddinExpress.MSO.ADXRibbonControlPropertyType.Visible)
            {
                WriteLog(LogLevel.DEBUG, "Menu1_PropertyChanging-Visible");
                UpdateVisuals();
            }
        }

        /// <summary>
        /// Compares list positions in mMenuItems; moving to a later item counts as downgrading.
        /// With [A,B,C], A to C gives 2 &gt; 0, so true. An unknown current value takes position
        /// Count, so nothing is later, and an unknown new value has index -1, so false.
        /// </summary>
        private bool IsDowngrading(string currentValue, string newValue)
        {
            lock (mSettingsLock)
            {
                int currentValuePos = mMenuItems.IndexOf(currentValue);
                if (currentValuePos == -1)
                {
                    currentValuePos = mMenuItems.Count;
                }
                if (mMenuItems.IndexOf(newValue) > currentValuePos)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the menu each time it is opened. There is one button per label, a check image
        /// on the presentation's current label, and, when a label exists, a separator and a remove
        /// button.
        /// </summary>
        private void adxRibbonMenu1_OnCreate(object sender, AddinExpress.MSO.ADXRibbonCreateMenuEventArgs e)
        {
            e.Clear();
            string attributeXml = string.Empty;
            Microsoft.Office.Interop.PowerPoint.Presentation doc = null;
            bool enabled = false;
            try
            {
                doc = PowerPointApp.ActivePresentation;
                string emptyString = null;
                // attributeXml receives the current label name, which is compared to button
                // captions below. Any exception here leaves it empty and enabled false, so every
                // label button is disabled and no remove entry is shown.
                attributeXml = GetAttributeXml(doc, ref emptyString);
                // A final presentation only produces a warning in the debug log; it does not
                // disable the menu.
                if (doc.Final)
                {
                    WriteLog(LogLevel.DEBUG, "OnCreate: WARNING: doc.Final is true, but the menu is enabled !!!");
                }
                // Label buttons are enabled only when the presentation's file extension, compared
                // in lower case, is a supported format.
                enabled = IsSupportedFormat(Path.GetExtension(doc.FullName).ToLower());
            } catch (Exception exc)
            {
            } finally
            {
                if (doc != null)
                {
                    Marshal.ReleaseComObject(doc);
                }
            }

            lock (mSettingsLock)
            {
                for (int i = 0; i < mMenuItems.Count; i++)
                {
                    ADXRibbonButton button = new ADXRibbonButton(components);
                    button.Caption = mMenuItems[i];
                    // Label buttons get ids "__0" to "__n-1"; the separator and remove button take
                    // "__n" and "__n+1", so ids stay unique within the menu.
                    button.Id = "__" + i.ToString();
                    button.Ribbons = ADXRibbons.msoRibbonPowerPointPresentation;
                    if (button.Caption == attributeXml)
                    {
                        button.ImageList = imageList16;
                        button.Image = 0;
                        button.ImageTransparentColor = Color.Fuchsia;
                    }

                    // Disabled buttons get no click handler, so clicking them has no effect.
                    if (!enabled)
                    {
                        button.Enabled = false;
                    }
                    else
                    {
                        button.OnClick += new ADXRibbonOnAction_EventHandler(adxRibbonMenu1Button_OnClick);
                    }
                    e.AddControl(button);
                }
                if (attributeXml.Length > 0)
                {
                    ADXRibbonMenuSeparator separator = new ADXRibbonMenuSeparator(components);
                    separator.Caption = "";
                    separator.Id = "__" + mMenuItems.Count.ToString();
                    e.AddControl(separator);

                    // DefineLanguage is called before mLangStrings is read, so the remove caption
                    // uses the current language.
                    DefineLanguage();
                    ADXRibbonButton button = new ADXRibbonButton(components);
                    button.Caption = mLangStrings.GetRibbonMenuButtonRemove();
                    // Tag -1 marks the remove entry so the shared click handler can tell it apart
                    // from label buttons.
                    button.Tag = -1;
                    button.Id = "__" + (mMenuItems.Count + 1).ToString();
                    button.Ribbons = ADXRibbons.msoRibbonPowerPointPresentation;
                    button.OnClick += new ADXRibbonOnAction_EventHandler(adxRibbonMenu1Button_OnClick);
                    e.AddControl(button);
                }
            }
        }

        /// <summary>
        /// The user owns the classification only when both the computer name and the user name
        /// match the configured ones, compared ordinally and ignoring case; either mismatch returns
        /// false.
        /// </summary>
        private bool IsOwnerOfClassification(string computerName, string userName)
        {
            StringComparer compareIgnoreCase = StringComparer.OrdinalIgnoreCase;

            lock (mSettingsLock)
            {
                if (compareIgnoreCase.Compare(mSettingsRaw.computerName, computerName) == 0
                    && compareIgnoreCase.Compare(mSettingsRaw.userName, userName) == 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}

/*
 * Reads the add-in's binary configuration file into shared classification state, builds the ribbon
 * label menu from it, and turns a chosen label into a Settings object plus an XML record of the
 * label, header, footer and watermark. ApplySettings writes the shared fields under mSettingsLock,
 * and GetNewSettings, IsDowngrading, the menu builder and the click handler read them under that
 * lock. The click handler reads the document's current label and checks the override, owner-only
 * and justification options. It then classifies or unclassifies the document and reports a user
 * classification event. Colors are held as ints in BBGGRR order and written to XML as hex strings
 * in RRGGBB order.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using AddinExpress.MSO;
using AddinExpress.WD;
using AddinExpress.Base;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Xml;
using System.Runtime.CompilerServices;


namespace LorreRex
{
    public partial class AddinModule : ADXAddinModule
	{
        /// <summary>
        /// One-shot delay. The timer is stopped before the message is sent, so the mislabeled popup
        /// request goes out once per start of mDocumentOpenMislabeledTimer rather than on every
        /// interval.
        /// </summary>
        private void DocumentOpenMislabeledTimer_Tick(object sender, System.EventArgs e)
        {
            mDocumentOpenMislabeledTimer.Stop();
            SendMessage(WM_ShowMislabeledPopupOnDocumentOpen);
        }

        /// <summary>
        /// Reloads configuration and pushes it into ribbon, pane, timer and shared fields. It
        /// returns early when the plugin is off or a read happened under 5 s ago. Otherwise it
        /// reads the config file in a loop of up to 10 attempts. Missing files and format errors
        /// end the loop at once, and any other exception waits 1 s and retries. If no attempt
        /// succeeds, integration is reset to UNDEFINED and classification to OFF. UpdateVisuals
        /// runs at the end on every path except the two early returns.
        /// </summary>
        private void ApplySettings()
        {
            // In the OFF state the config file is not read at all and mIntegration keeps whatever
            // value it had.
            if (mPluginState == PLUGIN_STATUS.OFF)
            {
                mClassificationStatus = CLASSIFICATION_STATUS.OFF;
                adxRibbonGroup1.Visible = false;
                mScreenWatermarkTimer.Stop();
                return;
            }

            long TimeStamp = Environment.TickCount;
            // Skips a re-read within 5000 ms of the last one. Environment.TickCount is a signed
            // 32-bit count that wraps after about 24.9 days, so the difference is taken unsigned
            // and stays right across a wrap.
            if (mTimeStampConfigFile != 0 && unchecked((uint)((int)TimeStamp - (int)mTimeStampConfigFile)) < 5000)
            {
                return;
            }
            // The stamp is taken before the read, so even a failed read blocks another attempt for
            // 5 s. A zero stamp means no read has happened yet, so the first call always reads.
            mTimeStampConfigFile = TimeStamp;

            // EXCEPTION and INFO are always logged. DEBUG is added only when a file named DEBUG
            // exists next to the add-in DLL; only its presence matters, and its content is never
            // read.
            LogLevel newLogLevel = LogLevel.EXCEPTION | LogLevel.INFO;
            bool dbg = File.Exists(Path.Combine(mAddinDllDirectory, "DEBUG"));
            if (dbg)
            {
                newLogLevel |= LogLevel.DEBUG;
            }
            mLogLevel = newLogLevel;

            // On-save inspection is controlled by the presence of an ONSAVEDISABLED marker file
            // beside the DLL, checked again on every read that gets past the throttle.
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

            string pathConfig = mAddinsRootDirectory + "\\" + mConfigFileName;
            bool done = false;
            // Each pass ends in one of three ways: success, a break on a fatal error, or a 1 s
            // sleep and retry for other exceptions. That caps the work at 10 reads and about 9 s
            // of waiting.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    byte[] buffer = File.ReadAllBytes(pathConfig);
                    int length = buffer.Length;
                    // A buffer under 4 bytes cannot hold the length prefix. The break leaves done
                    // false, so the failure reset below runs.
                    if (length < 4)
                    {
                        WriteLog(LogLevel.INFO, "ApplySettings: config file is corrupted !!!");
                        break;
                    }
                    // The first Int32, in machine byte order, must equal the whole file size; a
                    // 1200-byte file must start with 1200. A mismatch is raised as
                    // IndexOutOfRangeException, which the catch treats as fatal, so it is not
                    // retried.
                    if (BitConverter.ToInt32(buffer, 0) != length)
                    {
                        WriteLog(LogLevel.INFO, "ApplySettings: config file is broken !!!");
                        throw new IndexOutOfRangeException();
                    }
                    int index = 4;

                    // Offset 4 holds the integration type, which must be 0..5 to map onto
                    // INTEGRATION_TYPE.
                    uint I_integration = BitConverter.ToUInt32(buffer, index);
                    if (I_integration > 5)
                    {
                        WriteLog(LogLevel.INFO, "ApplySettings: wrong integration: " + I_integration.ToString());
                        throw new IndexOutOfRangeException();
                    }
                    INTEGRATION_TYPE integration = (INTEGRATION_TYPE)I_integration;
                    WriteLog(LogLevel.INFO, "ApplySettings: integration = " + integration.ToString());
                    // BJ is handled exactly like DISABLED. UNDEFINED stops parsing without
                    // touching any state, leaving done false.
                    if (integration == INTEGRATION_TYPE.BJ)
                    {
                        integration = INTEGRATION_TYPE.DISABLED;
                    }
                    else if (integration == INTEGRATION_TYPE.UNDEFINED)
                    {
                        break;
                    }
                    index += 4;

                    // Fixed layout from here: 8 skipped, 12 ad hoc flag, 16 and 20 skipped, 24
                    // server port, 28 allow-override, 32 its option, 36 force-justify, 40 its
                    // option, 44 owner-only, 48 size of the first XML block, 52 the block itself.
                    index += 4; // override usage count

                    // Convert.ToBoolean on a uint is true for any nonzero value, so 1 and 7 both
                    // enable ad hoc classification.
                    bool adhoc = Convert.ToBoolean(BitConverter.ToUInt32(buffer, index));
                    index += 4;

                    index += 4; // always on

                    index += 4; // client - server delay

                    // The server port and the override, justify and owner-only options are stored
                    // straight into fields as they are read. This happens outside mSettingsLock
                    // and before the integration branch, so they change even when integration ends
                    // up disabled.
                    mServerPort = BitConverter.ToUInt32(buffer, index);
                    index += 4;

                    mAllowOverrideClassification = Convert.ToBoolean(BitConverter.ToUInt32(buffer, index));
                    index += 4;

                    mAllowOverrideClassificationOpt = BitConverter.ToUInt32(buffer, index);
                    index += 4;

                    mForceUserToJustify = Convert.ToBoolean(BitConverter.ToUInt32(buffer, index));
                    index += 4;

                    mForceUserToJustifyOpt = BitConverter.ToUInt32(buffer, index);
                    index += 4;

                    mOwnerOnly = Convert.ToBoolean(BitConverter.ToUInt32(buffer, index));
                    index += 4;

                    // Size-prefixed UTF-8 block. A size or offset that runs past the buffer end
                    // makes BitConverter or GetString throw an argument exception, which is not in
                    // the fatal list, so the read is retried.
                    int classificationCfgXmlSize = BitConverter.ToInt32(buffer, index);
                    index += 4;

                    string classificationCfgXml = Encoding.UTF8.GetString(buffer, index, classificationCfgXmlSize);
                    index += classificationCfgXmlSize;

                    // Both XML blocks are parsed before any branch below runs. A throw while
                    // parsing therefore changes none of the fields assigned inside the branches.
                    ClassificationConfig classificationCfg = ClassificationCfgFromXML(classificationCfgXml);
                    WriteLog(LogLevel.DEBUG, "ApplySettings: classificationCfgXml = " + classificationCfgXml);

                    // The second block starts right where the first ends. Its end is not compared
                    // with the total length from the prefix.
                    int classificationSettingsXmlSize = BitConverter.ToInt32(buffer, index);
                    index += 4;

                    string classificationSettingsXml = Encoding.UTF8.GetString(buffer, index, classificationSettingsXmlSize);
                    SettingsRaw settingsRaw;
                    PaneSettings paneSettings;
                    bool forceCorrectClassification;
                    SettingsRawFromXML(classificationSettingsXml, out settingsRaw, out paneSettings, out forceCorrectClassification);
                    WriteLog(LogLevel.DEBUG, "ApplySettings: classificationSettingsXml = " + classificationSettingsXml);


                    // The task pane is re-enabled on every read; each branch below turns it off
                    // again when it is not wanted.
                    adxWordTaskPanesCollectionItem1.Enabled = true;

                    // For ELVEDOR the status comes from the force-user and DLP-based flags. Both
                    // on gives FORCEUSER_AND_AGENT, force-user only gives FORCEUSER, and DLP only
                    // gives AGENT. With both off, the ad hoc flag gives ADHOC_ONLY and otherwise
                    // OFF.
                    if (integration == INTEGRATION_TYPE.ELVEDOR)
                    {
                        CLASSIFICATION_STATUS classificationStatus = CLASSIFICATION_STATUS.OFF;
                        if (settingsRaw.forceUser.enabled)
                        {
                            if (settingsRaw.dlpBased.enabled)
                                classificationStatus = CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT;
                            else
                                classificationStatus = CLASSIFICATION_STATUS.FORCEUSER;
                        }
                        else if (settingsRaw.dlpBased.enabled)
                            classificationStatus = CLASSIFICATION_STATUS.AGENT;

                        if (adhoc && classificationStatus == CLASSIFICATION_STATUS.OFF)
                            classificationStatus = CLASSIFICATION_STATUS.ADHOC_ONLY;

                        if (classificationStatus == CLASSIFICATION_STATUS.OFF)
                        {
                            adxRibbonGroup1.Visible = false;
                            adxWordTaskPanesCollectionItem1.Enabled = false;
                        }

                        // All classification fields are replaced together under the lock, so
                        // readers such as GetNewSettings never see a label list from one read
                        // mixed with status from another.
                        lock (mSettingsLock)
                        {
                            SetFunctionality(integration);
                            mAdhoc = adhoc;
                            mClassificationStatus = classificationStatus;
                            mClassificationCfg = classificationCfg;
                            mSettingsRaw = settingsRaw;

                            mPaneSettings = paneSettings;
                            // The pane stays enabled only when it is enabled overall and at least
                            // one of its classified or unclassified cases is on. Its position is
                            // applied only in that case.
                            if (!mPaneSettings.enabled || (!mPaneSettings.ifClassified.enabled && !mPaneSettings.ifUnclassified.enabled))
                                adxWordTaskPanesCollectionItem1.Enabled = false;
                            else
                                adxWordTaskPanesCollectionItem1.Position = mPaneSettings.position;

                            // The menu is rebuilt in the order of mainLabelValues, and
                            // IsDowngrading ranks labels by that order. When status is OFF the
                            // list stays empty, which also hides the ribbon group below.
                            mMenuItems.Clear();
                            if (mClassificationStatus != CLASSIFICATION_STATUS.OFF)
                            {
                                foreach (ClassificationValue value in classificationCfg.mainLabelValues)
                                {
                                    mMenuItems.Add(value.name);
                                }
                            }

                            // The ribbon group shows only when ad hoc labeling is on and there is
                            // at least one label to pick.
                            if (mAdhoc && (mMenuItems.Count != 0))
                                adxRibbonGroup1.Visible = true;
                            else
                                adxRibbonGroup1.Visible = false;
                        }
                    }
                    else if (integration == INTEGRATION_TYPE.DISABLED)
                    {
                        // For DISABLED, ribbon and pane are hidden, the label configuration is
                        // still stored, and the force-correct flag is cleared.
                        adxRibbonGroup1.Visible = false;
                        adxWordTaskPanesCollectionItem1.Enabled = false;

                        lock (mSettingsLock)
                        {
                            SetFunctionality(integration);
                            mClassificationStatus = CLASSIFICATION_STATUS.OFF;
                            mClassificationCfg = classificationCfg;
                            mForceCorrectClassification = false;
                        }
                    }
                    else
                    {
                        // Any other integration type keeps ad hoc classification off but takes the
                        // force-correct flag from the settings XML.
                        adxRibbonGroup1.Visible = false;
                        adxWordTaskPanesCollectionItem1.Enabled = false;

                        lock (mSettingsLock)
                        {
                            SetFunctionality(integration);
                            mClassificationStatus = CLASSIFICATION_STATUS.OFF;
                            mClassificationCfg = classificationCfg;
                            mForceCorrectClassification = forceCorrectClassification;
                        }
                    }
                    // The screen watermark timer follows mIntegration: it runs for anything but
                    // DISABLED unless shutdown has started. mScreenWatermarkTimerShouldRun mirrors
                    // that choice.
                    if (mIntegration != INTEGRATION_TYPE.DISABLED && !mShuttingDown)
                    {
                        mScreenWatermarkTimerShouldRun = true;
                        mScreenWatermarkTimer.Start();
                    }
                    else
                    {
                        mScreenWatermarkTimerShouldRun = false;
                        mScreenWatermarkTimer.Stop();
                    }
                    done = true;
                }
                catch (Exception ex)
                {
                    // A missing file or directory and format errors (raised as
                    // IndexOutOfRangeException) are logged and end the loop. Any other exception
                    // is retried after a second without being logged.
                    if (ex is FileNotFoundException || ex is DirectoryNotFoundException || ex is IndexOutOfRangeException)
                    {
                        WriteLog(LogLevel.EXCEPTION, "ApplySettings: " + ex.Message);
                        break;
                    }
                    else
                    {
                        Thread.Sleep(1000); // wait a second
                        continue;
                    }
                }
                // Reached only after a successful pass, so one good read ends the loop.
                break;
            }
            // After a failed load, only integration and status are reset and the ribbon group and
            // watermark timer are turned off. Other fields keep their previous values.
            if (!done)
            {
                lock (mSettingsLock)
                {
                    mIntegration = INTEGRATION_TYPE.UNDEFINED;
                    mClassificationStatus = CLASSIFICATION_STATUS.OFF;
                }
                adxRibbonGroup1.Visible = false;
                mScreenWatermarkTimer.Stop();

            }
            UpdateVisuals();
        }
        /// <summary>
        /// Logging is filtered by the mLogLevel bitmask. Appends are serialized by mLogFileLocker,
        /// the file is opened per call, and every I/O error is swallowed so logging never throws to
        /// the caller. Each line is the local time, the level name and the text.
        /// </summary>
        internal void WriteLog(LogLevel level, string data)
        {
            if ((mLogLevel & level) == 0)
                return;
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
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Turns an "RRGGBB" hex string, with optional leading '#', into an int with the bytes in
        /// BBGGRR order. Example: "#FF8000" trims to "FF8000", is reordered to "0080FF", and gives
        /// 0x0080FF = 33023. Strings shorter than 6 characters (counted before the '#' is trimmed)
        /// and parse failures give 0.
        /// </summary>
        static internal int ColorHexStrToInt(string color)
        {
            if (color.Length < 6)
                return 0;
            int colorInt = 0;
            try
            {
                color = color.TrimStart(new char[] { '#' });
                string rg = color.Substring(0, 2);
                string gb = color.Substring(2, 2);
                string br = color.Substring(4, 2);
                colorInt = Int32.Parse(br + gb + rg, NumberStyles.HexNumber);
            }
            catch (Exception) { }
            return colorInt;
        }
        /// <summary>
        /// Inverse of ColorHexStrToInt, without a '#'. 0x0080FF prints as "0080FF" and is reordered
        /// to "FF8000". Values above 0xFFFFFF print more than six digits, and only the first six
        /// are used.
        /// </summary>
        internal string ColorIntToHexStr(int color)
        {
            string colorStr = string.Empty;
            try
            {
                string hex = color.ToString("X6");
                string rg = hex.Substring(0, 2);
                string gb = hex.Substring(2, 2);
                string br = hex.Substring(4, 2);
                colorStr = br + gb + rg;
            }
            catch (Exception) { }
            return colorStr;
        }

        /// <summary>
        /// Reads mPaneSettings under the same lock ApplySettings uses to replace it.
        /// </summary>
        internal PaneSettings GetPaneSettings()
        {
            lock (mSettingsLock)
            {
                return mPaneSettings;
            }
        }

        /// <summary>
        /// Linear, case-sensitive match on the label name. With no match a new default
        /// ClassificationValue is returned rather than null, and GetNewSettings reads its text and
        /// colors.
        /// </summary>
        internal ClassificationValue GetClassificationValueData(string value)
        {
            lock (mSettingsLock)
            {
                foreach (ClassificationValue v in mClassificationCfg.mainLabelValues)
                {
                    if (value == v.name)
                    {
                        return v;
                    }
                }
            }
            return new ClassificationValue();
        }

        /// <summary>
        /// Chooses the 64- or 32-bit timestamp helper by pointer size. On an exception or a null or
        /// empty result it falls back to the local time formatted with the installed UI culture's
        /// date format, so the result is never empty.
        /// </summary>
        string GetOSTimestamp()
        {
            string time = null;
            try
            {
                if (IntPtr.Size == 8)
                {
                    time = GetOSTimestamp64();
                }
                else
                {
                    time = GetOSTimestamp32();
                }

            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetOSTimestamp: " + ex.Message);
            }
            if (time == null || time.Length == 0)
            {
                time = DateTime.Now.ToString(CultureInfo.InstalledUICulture.DateTimeFormat);
            }
            return time;
        }

        /// <summary>
        /// Only the space character counts as blank, so tabs or newlines make the string non-blank.
        /// An empty string is blank.
        /// </summary>
        bool IsBlank(string str)
        {
            foreach (char c in str)
            {
                if (c != ' ')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Splits header or footer runs so that each CLASSIFICATION_LABEL placeholder sits in its
        /// own run colored with the label's color; runs already in that color stay whole. Example:
        /// "A " + label + " B" becomes a run "A ", then a colored run holding the label, then " B".
        /// Spaces between consecutive labels and trailing spaces are folded into the colored run
        /// instead of making new runs. A color of -1 leaves the list unchanged.
        /// </summary>
        void SplitRunsByColor(ref List<Run> runs, int propValueColor)
        {
            if (propValueColor == -1)
                return; // ERROR

            List<Run> new_runs = new List<Run>();
            foreach (Run r in runs)
            {
                if (propValueColor != r.fontColor)
                {
                    bool done = false;
                    int index = 0;
                    do
                    {
                        // Searches from index, which always points just past the last label
                        // handled in this run.
                        int posLabel = r.text_raw.IndexOf(CLASSIFICATION_LABEL, index);
                        if (posLabel == -1)
                        {
                            // No further label. If none was found at all (index 0) the original
                            // run is kept as is; otherwise the rest after the last label becomes a
                            // new run.
                            if (index != 0)
                            {
                                string s = r.text_raw.Substring(index);
                                // Trailing spaces after a label are appended to the previous run,
                                // which is the colored label run, rather than added as a separate
                                // run.
                                if (IsBlank(s))
                                {
                                    new_runs[new_runs.Count - 1].text_raw += s;
                                    break;
                                }
                                Run nr = r.Clone();
                                nr.text_raw = s;
                                new_runs.Add(nr);
                            }
                            else
                                new_runs.Add(r);
                            break;
                        }
                        string s1 = string.Empty;
                        // A non-blank gap before the label becomes its own run in the original
                        // color and resets done. A blank gap is carried into s1 and so ends up
                        // inside the colored run.
                        if (posLabel > index)
                        {
                            string s = r.text_raw.Substring(index, posLabel - index);
                            if (IsBlank(s))
                            {
                                s1 = s;
                            }
                            else
                            {
                                Run nr = r.Clone();
                                nr.text_raw = s;
                                new_runs.Add(nr);
                                done = false;
                            }
                        }
                        s1 += CLASSIFICATION_LABEL;
                        // When done is true the last added run is the colored one, so labels
                        // separated only by spaces share a single colored run.
                        if (done)
                        {
                            new_runs[new_runs.Count - 1].text_raw += s1;
                        }
                        else
                        {
                            Run nr = r.Clone();
                            nr.text_raw = s1;
                            nr.fontColor = propValueColor;
                            new_runs.Add(nr);
                            done = true;
                        }
                        // The loop ends once the label sits at the very end of the text, leaving
                        // no remainder to handle.
                        index = posLabel + CLASSIFICATION_LABEL.Length;
                    }
                    while (index < r.text_raw.Length);
                }
                else
                {
                    new_runs.Add(r);
                }
            }
            // The caller's list reference is replaced, so HeaderFooterToXml sees the split runs
            // through hf.runs.
            runs = new_runs;
        }

        /// <summary>
        /// "DOM\bob" gives domain "DOM" and user "bob", while "DOM\" gives an empty user. With no
        /// backslash, or with nothing before it, the domain becomes mSettingsRaw.computerName. It
        /// reads mSettingsRaw without locking; its caller GetNewSettings holds mSettingsLock.
        /// </summary>
        void SplitUsernameIntoDomainAndUser(string userName, out string domain, out string user)
        {
            int pos = userName.IndexOf('\\');

            if (pos == -1)
            {
                domain = string.Empty;
                user = userName;
            }
            else
            {
                domain = userName.Substring(0, pos);
                pos++;
                user = pos < userName.Length ? userName.Substring(pos) : string.Empty;
            }
            if (domain == string.Empty)
            {
                // abc\d - CP/MP - computer (machine) name
                // abc - abc's MP - mail domain
                domain = mSettingsRaw.computerName;     // custom principal or mail principal
            }
        }

        /// <summary>
        /// Builds the Settings for a label and its XML record. The header and footer come from the
        /// ad hoc, force-user or DLP profile according to origin. The limited flag skips header,
        /// footer, watermark and label color and keeps only identity and label data.
        /// Agent-originated labels are recorded as user "System" with the computer name as domain.
        /// </summary>
        Settings GetNewSettings(string propValue, out string settingsXml, Originator origin, bool limited = false)
        {
            Settings settings = new Settings();
            lock (mSettingsLock)
            {
                if (!limited)
                {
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
            }
            // These steps run after the lock is released; GetClassificationValueData takes the
            // lock again on its own.
            settings.propValue = propValue;
            ClassificationValue cv = GetClassificationValueData(propValue);
            settings.propValueText = cv.text;
            if (!limited)
            {
                settings.propValueColor = cv.colors.WDColor;
            }
            settings.timestamp = GetOSTimestamp();
            // A fresh GUID in braces on every call, so two classifications never share an id.
            settings.guid = "{" + Guid.NewGuid().ToString() + "}";

            // The root element is named by mAttributeInternal and holds attrValue, customPropName,
            // timestamp, userName, computerName and guid, plus optional hdr, ftr and wm children.
            // xml:space="preserve" keeps leading and trailing spaces of the label value.
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode xmlItemBase = xmlDoc.CreateElement(mAttributeInternal);
            xmlDoc.AppendChild(xmlItemBase);
            XmlNode xmlItem = xmlDoc.CreateElement("attrValue");
            XmlAttribute attr = xmlDoc.CreateAttribute("xml:space");
            attr.Value = @"preserve";
            xmlItem.Attributes.Append(attr);
            xmlItem.InnerText = settings.propValue;
            xmlItemBase.AppendChild(xmlItem);
            xmlItem = xmlDoc.CreateElement("customPropName");
            xmlItem.InnerText = settings.customPropName;
            xmlItemBase.AppendChild(xmlItem);
            xmlItem = xmlDoc.CreateElement("timestamp");
            xmlItem.InnerText = settings.timestamp;
            xmlItemBase.AppendChild(xmlItem);
            xmlItem = xmlDoc.CreateElement("userName");
            xmlItem.InnerText = settings.userName;
            xmlItemBase.AppendChild(xmlItem);
            xmlItem = xmlDoc.CreateElement("computerName");
            xmlItem.InnerText = settings.computerName;
            xmlItemBase.AppendChild(xmlItem);
            xmlItem = xmlDoc.CreateElement("guid");
            xmlItem.InnerText = settings.guid;
            xmlItemBase.AppendChild(xmlItem);
            // HeaderFooterToXml also rewrites the runs and fills each run's display text in
            // settings, not only the XML.
            if (settings.header.enabled)
            {
                HeaderFooterToXml(settings, xmlDoc, true);
            }
            if (settings.footer.enabled)
            {
                HeaderFooterToXml(settings, xmlDoc, false);
            }
            if (settings.watermark.enabled)
            {
                XmlNode xmlItemWatermark = xmlDoc.CreateElement("wm");
                xmlItemBase.AppendChild(xmlItemWatermark);
                if (settings.watermark.image)
                {
                    xmlItem = xmlDoc.CreateElement("image");
                    xmlItemWatermark.AppendChild(xmlItem);
                    xmlItem = xmlDoc.CreateElement("hash");
                    xmlItem.InnerText = settings.watermark.imageHash;
                    xmlItemWatermark.AppendChild(xmlItem);
                    xmlItem = xmlDoc.CreateElement("width");
                    xmlItem.InnerText = settings.watermark.imageWidth.ToString();
                    xmlItemWatermark.AppendChild(xmlItem);
                    xmlItem = xmlDoc.CreateElement("height");
                    xmlItem.InnerText = settings.watermark.imageHeight.ToString();
                    xmlItemWatermark.AppendChild(xmlItem);
                }
                else
                {
                    // Text watermark. Font name is lowercased and the color is written as RRGGBB,
                    // while bold and italic appear as empty b and i elements only when msoTrue.
                    xmlItem = xmlDoc.CreateElement("fontName");
                    xmlItem.InnerText = settings.watermark.fontName.ToLower();
                    xmlItemWatermark.AppendChild(xmlItem);
                    xmlItem = xmlDoc.CreateElement("fontColor");
                    xmlItem.InnerText = ColorIntToHexStr(settings.watermark.fontColor);
                    xmlItemWatermark.AppendChild(xmlItem);
                    if (settings.watermark.bold == MsoTriState.msoTrue)
                        xmlItemWatermark.AppendChild(xmlDoc.CreateElement("b"));
                    if (settings.watermark.italic == MsoTriState.msoTrue)
                        xmlItemWatermark.AppendChild(xmlDoc.CreateElement("i"));
                    xmlItem = xmlDoc.CreateElement("fontSize");
                    xmlItem.InnerText = settings.watermark.fontSize.ToString();
                    xmlItemWatermark.AppendChild(xmlItem);
                    xmlItem = xmlDoc.CreateElement("rotation");
                    xmlItem.InnerText = settings.watermark.rotation.ToString();
                    xmlItemWatermark.AppendChild(xmlItem);
                    xmlItem = xmlDoc.CreateElement("transparency");
                    xmlItem.InnerText = settings.watermark.transparency.ToString();
                    xmlItemWatermark.AppendChild(xmlItem);
                    // Domain, user, computer and label placeholders are filled before the XML text
                    // is written. The timestamp is filled only afterwards, so the XML keeps the
                    // TIMESTAMP placeholder while settings.watermark.text carries the actual time.
                    string s = settings.watermark.text_raw;
                    s = s.Replace(DOMAIN_OR_COMPUTER, settings.domain);
                    s = s.Replace(USER_NAME, settings.user);
                    s = s.Replace(COMPUTER_NAME, settings.computerName);
                    s = s.Replace(CLASSIFICATION_LABEL, settings.propValueText);
                    xmlItem = xmlDoc.CreateElement("text");
                    attr = xmlDoc.CreateAttribute("xml:space");
                    attr.Value = "preserve";
                    xmlItem.Attributes.Append(attr);
                    xmlItem.InnerText = s;
                    xmlItemWatermark.AppendChild(xmlItem);
                    s = s.Replace(TIMESTAMP, settings.timestamp);
                    // The watermark text kept in settings is cut to at most 199 characters; the
                    // XML copy is not cut.
                    if (s.Length > 199)
                        s = s.Remove(199);
                    settings.watermark.text = s;
                }
            }
            // Returns only the root element's markup, without an XML declaration.
            settingsXml = xmlItemBase.OuterXml;
            return settings;
        }
        /// <summary>
        /// Appends an hdr or ftr element under the document root and fills its runs' display text.
        /// Alignment is omitted for left, and anything other than left or center is written as
        /// "right". Background is omitted when it equals 0xFF000000 read as a signed int. Each run
        /// becomes an r element with lowercased font name, color, size, optional b, i and u flags,
        /// and text.
        /// </summary>
        void HeaderFooterToXml(Settings settings, XmlDocument xmlDoc, bool header)
        {
            XmlElement root = xmlDoc.DocumentElement;
            HeaderFooterSettings hf = null;
            XmlNode xmlItemHF = null;
            XmlNode xmlItem = null;
            if (header)
            {
                xmlItemHF = xmlDoc.CreateElement("hdr");
                hf = settings.header;
            }
            else
            {
                xmlItemHF = xmlDoc.CreateElement("ftr");
                hf = settings.footer;
            }
            // The split happens before writing, so the label text gets its own run and color in
            // both the XML and the display text.
            SplitRunsByColor(ref hf.runs, settings.propValueColor);
            root.AppendChild(xmlItemHF);
            if (hf.alignment != WdParagraphAlignment.wdAlignParagraphLeft)
            {
                xmlItem = xmlDoc.CreateElement("align");
                if (hf.alignment == WdParagraphAlignment.wdAlignParagraphCenter)
                    xmlItem.InnerText = "center";
                else
                    xmlItem.InnerText = "right";
                xmlItemHF.AppendChild(xmlItem);
            }
            if (hf.bkColor != unchecked((int)0xFF000000))
            {
                xmlItem = xmlDoc.CreateElement("bkgd");
                xmlItem.InnerText = ColorIntToHexStr(hf.bkColor);
                xmlItemHF.AppendChild(xmlItem);
            }
            foreach (Run r in hf.runs)
            {
                XmlNode xmlItemRun = xmlDoc.CreateElement("r");
                xmlItemHF.AppendChild(xmlItemRun);
                xmlItem = xmlDoc.CreateElement("fontName");
                xmlItem.InnerText = r.fontName.ToLower();
                xmlItemRun.AppendChild(xmlItem);
                xmlItem = xmlDoc.CreateElement("fontColor");
                xmlItem.InnerText = ColorIntToHexStr(r.fontColor);
                xmlItemRun.AppendChild(xmlItem);
                xmlItem = xmlDoc.CreateElement("fontSize");
                xmlItem.InnerText = r.fontSize.ToString();
                xmlItemRun.AppendChild(xmlItem);
                if (r.bold)
                    xmlItemRun.AppendChild(xmlDoc.CreateElement("b"));
                if (r.italic)
                    xmlItemRun.AppendChild(xmlDoc.CreateElement("i"));
                if (r.underline)
                    xmlItemRun.AppendChild(xmlDoc.CreateElement("u"));
                string s = r.text_raw;
                s = s.Replace(DOMAIN_OR_COMPUTER, settings.domain);
                s = s.Replace(USER_NAME, settings.user);
                s = s.Replace(COMPUTER_NAME, settings.computerName);
                s = s.Replace(CLASSIFICATION_LABEL, settings.propValueText);
                xmlItem = xmlDoc.CreateElement("text");
                XmlAttribute attr = xmlDoc.CreateAttribute("xml:space");
                attr.Value = @"preserve";
                xmlItem.Attributes.Append(attr);
                xmlItem.InnerText = s;
                xmlItemRun.AppendChild(xmlItem);
                // For the display text only, newlines become character 0x0B, Word's manual line
                // break, and the timestamp is filled in. The XML keeps "\n" and the TIMESTAMP
                // placeholder.
                s = s.Replace("\n", ((char)0x0B).ToString());
                s = s.Replace(TIMESTAMP, settings.timestamp);
                r.text = s;
            }
        }

        /// <summary>
        /// Only the three save-format codes listed count as supported. For any other format the
        /// label buttons in the menu are created disabled.
        /// </summary>
        internal bool IsSupportedFormat(Document doc)
        {
            return doc.SaveFormat == 12 || doc.SaveFormat == 13 || doc.SaveFormat == 0;
        }

        /// <summary>
        /// Ranks labels by menu position, with earlier entries ranked higher. With the menu
        /// [Secret, Internal, Public], Internal (1) to Public (2) is a downgrade and Internal to
        /// Secret (0) is not. An unknown current label ranks as Count, so nothing is a downgrade
        /// from it. An unknown new label gets -1, so it is never a downgrade.
        /// </summary>
        bool IsDowngrading(string currentValue, string newValue)
        {
            lock (mSettingsLock)
            {
                int indexOld = mMenuItems.IndexOf(currentValue);
                if (indexOld == -1)
                    indexOld = mMenuItems.Count;    // not found => unclassified is lowest
                int indexNew = mMenuItems.IndexOf(newValue);
                if (indexNew > indexOld)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the dynamic label menu each time it opens. Any failure while reading the active
        /// document leaves currentValue empty and the format unsupported. Labels get ids "__0" to
        /// "__n-1", the separator "__n" and the remove button "__n+1". The remove button, tagged
        /// -1, appears only when the document already carries a label.
        /// </summary>
        private void adxRibbonMenu1_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
        {
            string currentValue = string.Empty;
            Document activeDoc = null;
            bool supportedFormat = false;
            try
            {
                activeDoc = WordApp.ActiveDocument;
                supportedFormat = IsSupportedFormat(activeDoc);
            
                {
                    string dummy = string.Empty;
                    currentValue = GetAttributeXml(activeDoc,  ref dummy);
                }
            }
            catch (Exception) { }
            finally
            {
                // The COM reference to the active document is released on every path, including
                // after an exception.
                if (activeDoc != null)
                    Marshal.ReleaseComObject(activeDoc);
            }

            e.Clear();

            lock (mSettingsLock)
            {
                for (int i = 0; i < mMenuItems.Count; ++i)
                {
                    ADXRibbonButton adxRibbonButtonMAX = new ADXRibbonButton(components);
                    adxRibbonButtonMAX.Caption = mMenuItems[i];
                    adxRibbonButtonMAX.Id = "__" + i.ToString();
                    adxRibbonButtonMAX.Ribbons = ADXRibbons.msrWordDocument;
                    // The current label's button is marked with image 0 from imageList16, with
                    // fuchsia as the transparent color.
                    if (adxRibbonButtonMAX.Caption == currentValue)
                    {
                        adxRibbonButtonMAX.ImageList = imageList16;
                        adxRibbonButtonMAX.Image = 0;
                        adxRibbonButtonMAX.ImageTransparentColor = System.Drawing.Color.Fuchsia;
                    }
                    if (!supportedFormat)
                    {
                        adxRibbonButtonMAX.Enabled = false;
                    }
                    else
                    {
                        adxRibbonButtonMAX.OnClick += new ADXRibbonOnAction_EventHandler(adxRibbonMenu1Button_OnClick);
                    }
                    e.AddControl(adxRibbonButtonMAX);
                }

                if (currentValue.Length > 0)
                {
                    ADXRibbonMenuSeparator adxRibbonMenuSeparatorMAX;
                    adxRibbonMenuSeparatorMAX = new ADXRibbonMenuSeparator(components);
                    adxRibbonMenuSeparatorMAX.Caption = "";
                    adxRibbonMenuSeparatorMAX.Id = "__" + mMenuItems.Count.ToString();
                    e.AddControl(adxRibbonMenuSeparatorMAX);
                    DefineLanguage();
                    ADXRibbonButton adxRibbonButtonUNCLASS = new ADXRibbonButton(components);
                    adxRibbonButtonUNCLASS.Caption = mLangStrings.GetRibbonMenuButtonRemove();
                    adxRibbonButtonUNCLASS.Tag = -1;
                    adxRibbonButtonUNCLASS.Id = "__" + (mMenuItems.Count + 1).ToString();
                    adxRibbonButtonUNCLASS.Ribbons = ADXRibbons.msrWordDocument;
                    adxRibbonButtonUNCLASS.OnClick += new ADXRibbonOnAction_EventHandler(adxRibbonMenu1Button_OnClick);
                    e.AddControl(adxRibbonButtonUNCLASS);
                }
            }
        }

        bool IsOwnerOfClassification(string computerName, string userName)
        {
            StringComparer cmp = StringComparer.OrdinalIgnoreCase;
            lock (mSettingsLock)
            {
                if (cmp.Compare(mSettingsRaw.computerName, computerName) == 0 && cmp.Compare(mSettingsRaw.userName, userName) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies or removes a label picked from the menu. Protected documents are left untouched.
        /// Track changes is switched off during the edit and switched back on in finally, even
        /// after an early return. Override, owner-only and justification options can block the
        /// change or ask for a reason. Otherwise the document is classified or unclassified and an
        /// event is sent when configured.
        /// </summary>
        private void adxRibbonMenu1Button_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            WriteLog(LogLevel.DEBUG, "OnClick");

            ADXRibbonButton button = sender as ADXRibbonButton;
            if (button == null)
                return;
            Document activeDoc = null;
            bool doToggle = false;
            try
            {
                activeDoc = WordApp.ActiveDocument;
                if (activeDoc.ProtectionType != WdProtectionType.wdNoProtection)
                    return;

                if (activeDoc.TrackRevisions)
                {
                    activeDoc.TrackRevisions = false;
                    doToggle = true;
                }

                string currentValue;
                string currentValueText;
                string currentComputerName;
                string currentUserName;
                GetAttributeXmlEx(activeDoc, out currentValue, out currentValueText, out _, out currentComputerName, out currentUserName, out _);
                // Key and value pairs separated by NUL characters, passed to the blocked-message
                // and justification dialogs; the file name is put in front when a reason is asked.
                var fileInfo = "%CLASSIFICATION_LABEL%\u0000" + currentValue + ":" + currentValueText + '\u0000';

                // UNCLASSIFY
                if (((int)button.Tag) == -1)
                {
                    // Removing a label is blocked when overrides are off, when the override option
                    // is 1 or 2, or when owner-only is set and the current user did not apply the
                    // label.
                    if (!mAllowOverrideClassification || mAllowOverrideClassificationOpt == 1 || mAllowOverrideClassificationOpt == 2 || mOwnerOnly && !IsOwnerOfClassification(currentComputerName, currentUserName))
                    {
                        FileClassificationBlockedMessageBox(fileInfo);
                        return;
                    }
                    else
                    {
                        // With justification required, a cancelled prompt leaves the label in
                        // place, but the event is sent in both cases and the method returns.
                        // Without justification, control falls through to the shared path below.
                        if (mForceUserToJustify)
                        {
                            fileInfo = "%FILE%\u0000" + activeDoc.Name + '\u0000' + fileInfo;
                            string userJustification;
                            bool canceled = GetOverrideClassifyJustification(fileInfo, out userJustification);
                            if (canceled)
                            {
                                WriteLog(LogLevel.DEBUG, "OnClick: Declassification canceled, reason: UJ");
                            }
                            else
                            {
                                SettingsCurrent settingsCurrent = DeleteAttributeXml(activeDoc);
                                if (!settingsCurrent.limited)
                                {
                                    UnclassifyDocument(activeDoc, settingsCurrent);
                                }
                                adxRibbonMenu1.Caption = mDefaultMenuCaption;
                                UpdateVisuals();
                            }
                            SendUserClassificationEvent(activeDoc, currentValue, currentValueText, string.Empty, string.Empty, userJustification, canceled);
                            return;
                        }
                    }
                }
                else
                {
                    string value = button.Caption;
                    // An unlabeled document skips every check below and goes straight to
                    // classification.
                    if (currentValueText.Length > 0)
                    {
                        // Reapplying the same label only checks ownership, then reclassifies
                        // through the shared path.
                        if (value == currentValueText)
                        {
                            if (mOwnerOnly && !IsOwnerOfClassification(currentComputerName, currentUserName))
                            {
                                FileClassificationBlockedMessageBox(fileInfo);
                                return;
                            }
                        }
                        else
                        {
                            bool downgrade = IsDowngrading(currentValueText, value);
                            // A change is blocked when overrides are off, when owner-only is set
                            // and the user is not the owner, or when the override option is 1 and
                            // the change is a downgrade.
                            if (!mAllowOverrideClassification || (mOwnerOnly && !IsOwnerOfClassification(currentComputerName, currentUserName)) || (mAllowOverrideClassificationOpt == 1 && downgrade))
                            {
                                FileClassificationBlockedMessageBox(fileInfo);
                                return;
                            }
                            // A reason is asked for when justification is required and the option
                            // is 0, or when the option is 1 and the change is a downgrade; option
                            // 2 never asks. For example, with option 1 a Public to Secret change
                            // skips the prompt and falls through.
                            if (mForceUserToJustify && mForceUserToJustifyOpt != 2 && (mForceUserToJustifyOpt != 1 || downgrade))
                            {


                                fileInfo = "%FILE%\u0000" + activeDoc.Name + '\u0000' + fileInfo;
                                string userJustification;
                                bool canceled = GetOverrideClassifyJustification(fileInfo, out userJustification);
                                if (canceled)
                                {
                                    WriteLog(LogLevel.DEBUG, "OnClick: Changing classification canceled, reason: UJ");
                                    SendUserClassificationEvent(activeDoc, currentValue, currentValueText, string.Empty, string.Empty, userJustification, canceled);
                                }
                                else
                                {
                                    Classify(activeDoc, value, Originator.Adhoc);
                                    adxRibbonMenu1.Caption = value;
                                    UpdateVisuals();
                                    SendUserClassificationEvent(activeDoc, currentValue, currentValueText, mSettingsRaw.customPropName, value, userJustification, canceled);
                                }
                                return;
                            }
                        }
                    }
                }
                string customPropNameOrEmpty = string.Empty;
                string newValueText = string.Empty;
                // Shared path, reached when no justification was needed: remove or apply the label
                // and update the menu caption.
                if (((int)button.Tag) == -1)
                {
                    SettingsCurrent settingsCurrent = DeleteAttributeXml(activeDoc);
                    adxRibbonMenu1.Caption = mDefaultMenuCaption;
                    if (!settingsCurrent.limited)
                    {
                        UnclassifyDocument(activeDoc, settingsCurrent);
                    }
                }
                else
                {
                    Classify(activeDoc, button.Caption, Originator.Adhoc);
                    adxRibbonMenu1.Caption = button.Caption;
                    customPropNameOrEmpty = mSettingsRaw.customPropName;
                    newValueText = button.Caption;
                }
                UpdateVisuals();
                // The event is sent only when ad hoc reporting is on and the label text actually
                // changed. Reapplying the same label sends nothing, while removing a label (new
                // text empty) does.
                if (mSettingsRaw.adhoc.eventReport && newValueText != currentValueText)
                {
                    SendUserClassificationEvent(activeDoc, currentValue, currentValueText, customPropNameOrEmpty, newValueText, string.Empty, false);
                }

            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "OnClick: " + ex.Message);
            }
            finally
            {
                if (activeDoc != null)
                {
                    // Track changes is restored before the COM reference is released, because it
                    // was switched off on this same document object.
                    if (doToggle)
                        activeDoc.TrackRevisions = true;
                    Marshal.ReleaseComObject(activeDoc);
                }
            }
        }

        /// <summary>
        /// Only changes to Visible refresh the visuals; other property changes are ignored.
        /// </summary>
        private void adxRibbonGroup1_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType != ADXRibbonControlPropertyType.Visible)
                return;
            WriteLog(LogLevel.DEBUG, "Group1_PropertyChanging-Visible");

            UpdateVisuals();
        }

        /// <summary>
        /// Same filter as the group handler: only Visible changes on the menu trigger
        /// UpdateVisuals.
        /// </summary>
        private void adxRibbonMenu1_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType != ADXRibbonControlPropertyType.Visible)
                return;
            WriteLog(LogLevel.DEBUG, "Menu1_PropertyChanging-Visible");

            UpdateVisuals();
        }

        /// <summary>
        /// True when the ribbon should be hidden: classification off, ad hoc off, or integration
        /// other than ELVEDOR.
        /// </summary>
        internal bool HideVisuals()
        {
            // Reads the three fields without taking mSettingsLock.
            return (mClassificationStatus == CLASSIFICATION_STATUS.OFF || (!mAdhoc) || mIntegration != INTEGRATION_TYPE.ELVEDOR);
        }

    }
}

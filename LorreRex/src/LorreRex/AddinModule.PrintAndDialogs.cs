/*
 * Handles Word's before-print event by checking the document's classification label and posting
 * watermark details as JSON, and can cancel the print for a mislabeled document. It also builds
 * null-delimited parcels for an external agent, written as length-prefixed files in
 * mRequestsDirectory or sent as named events. The dialog wrappers pick a 32- or 64-bit entry point
 * by pointer size. Save As state recorded elsewhere is checked on CommandBarsUpdate, and the
 * follow-up reclassifies the document when its format changed. Document identity is compared by
 * IUnknown pointer, both in mSavedDocs and in the Save As tracking fields.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using System;
using System.Drawing;
using System.Xml.XPath;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.WD;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace LorreRex
{
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Returns true with a reason when any of these holds: the label name or value read from
        /// the document is empty, the name differs from the configured main label name, the value
        /// is not among the configured main values, or the custom property named after the label
        /// does not hold the same value. Only when all checks pass does it set labelTextToShow to
        /// the configured display text and append "name:value" to labels. dependentLabelTextToShow
        /// is left as passed in.
        /// </summary>
        private bool IsMislabeledELVEDOR(Microsoft.Office.Interop.Word.Document doc, ref string labelTextToShow,
            ref string dependentLabelTextToShow, ref List<String> labels, ref string timestamp, ref string mislabelReason)
        {
            // The timestamp read here goes back to the caller through the ref parameter whether or
            // not the label turns out valid.
            GetAttributeXmlEx(doc, 
                out string labelName, out String labelValue, out bool labelUnlocked, 
                out string dependentLabelValue, out _, out timestamp);
            // An empty name or value counts as unclassified, and is checked before taking the
            // settings lock.
            if (labelName.Length == 0 || labelValue.Length == 0)
            {
                mislabelReason =  "Unclassified";
                return true;
            }
            // The lookup and the later read of the display text by index run under one lock, so
            // the value list cannot change between them.
            lock (mSettingsLock)
            {
                if (labelName != mClassificationCfg.mainLabelName)
                {
                    mislabelReason = "Unrecognized Classification Label Name";
                    return true;
                }
                // FindValue uses exact, case-sensitive equality, so "internal" does not match a
                // configured "Internal".
                int index = FindValue(labelValue, mClassificationCfg.mainLabelValues);
                if (index == -1)
                {
                    mislabelReason = "Unrecognized Classification Label Value";
                    return true;
                }
                // The label must also be mirrored in a custom document property. For example, XML
                // name "Class" with value "Internal" but custom property "Class" holding "" or
                // "Public" flags the document.
                string labelValueInCustomProperty = GetCustomProperty(doc, labelName);
                if (labelValueInCustomProperty.Length == 0 || labelValueInCustomProperty != labelValue)
                {
                    mislabelReason = "Classification Label Name or Value is missing from Custom Properties";
                    return true;
                }
                labelTextToShow = mClassificationCfg.mainLabelValues[index].text;
                labels.Add(labelName + ":" + labelValue);
            }
            return false;
        }

        /// <summary>
        /// Linear search that returns the index of the first entry whose name equals value, or -1
        /// when none does, including for an empty list.
        /// </summary>
        private int FindValue(string value, List<ClassificationValue> values)
        {
            int size = values.Count;
            for (int i = 0; i < size; ++i)
            {
                if (value == values[i].name)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Does nothing when the plugin is off, no integration is set, or the host object is not a
        /// Word document. With integration DISABLED, only the window title is posted as watermark
        /// info. Otherwise the label is checked, the print may be cancelled, and the label details
        /// are posted.
        /// </summary>
        private void adxWordAppEvents1_DocumentBeforePrint(object sender, AddinExpress.MSO.ADXHostBeforeActionEventArgs e)
        {
            if (mPluginState == PLUGIN_STATUS.OFF)
                return;
            if (mIntegration == default(INTEGRATION_TYPE))
                return;
            var doc = e.HostObject as Microsoft.Office.Interop.Word.Document;
            if (doc == null)
                return;
            // A local copy is taken under the lock so the whole handler works with one integration
            // value even if the settings change meanwhile.
            INTEGRATION_TYPE integration;
            lock (mSettingsLock)
            {
                integration = mIntegration;
            }

            WriteLog(LogLevel.DEBUG, "DocumentBeforePrint");

            // Declared outside the try so the finally block can release the COM window, whichever
            // branch obtained it.
            Microsoft.Office.Interop.Word.Window windowActive = null;

            try
            {
                if (integration == INTEGRATION_TYPE.DISABLED)
                {
                    // The directory is created on every print. Watermark info is posted only when
                    // the signal file exists and the active window has a non-empty caption.
                    Directory.CreateDirectory(mScreenWatermarkDir);
                    if (File.Exists(mPrintWatermarkSignalName))
                    {
                        windowActive = doc.ActiveWindow as Microsoft.Office.Interop.Word.Window;
                        if (windowActive.Caption.Length > 0)
                        {
                            // With no integration there is no label data. Labels is empty, so the
                            // JSON holds only the title, for example {"title":"Report.docx"}.
                            string parcelContentJson = CreateJSONContent("", "", "", new List<string>(), "", "", windowActive.Caption, false);
                            PostPrintWatermarkInfo(parcelContentJson);
                            WriteLog(LogLevel.DEBUG, "DocumentBeforePrint: Parcel content: " + parcelContentJson);
                        }
                    }
                }
                else
                {
                    // The outputs feed two things: the decision to block the print and the JSON
                    // posted for the watermark.
                    bool mislabeled = IsMislabeled(integration, doc, out string labelTextToShow,
                                                out string dependentLabelTextToShow, out List<string> labels, out string timestamp, out string mislabelReason);

                    if (mForceCorrectClassification == true)
                    {
                        // Printing is blocked only for integrations other than ELVEDOR and MS; for
                        // those two a mislabeled document still prints and is only flagged in the
                        // watermark.
                        if (integration != INTEGRATION_TYPE.ELVEDOR && integration != INTEGRATION_TYPE.MS)
                        {
                            // The popup shows the document name and the reason before Word is told
                            // to cancel.
                            if (mislabeled == true)
                            {
                                ShowMislabeledPopup(doc.Name, mislabelReason);

                                // Setting Cancel stops the print. The early return also skips
                                // watermark posting.
                                e.Cancel = true;

                                WriteLog(LogLevel.DEBUG, "DocumentBeforePrint: Cancelled");

                                return;
                            }
                        }
                    }

                    // Reached for an allowed print, or for a mislabeled document under ELVEDOR or
                    // MS, or when correct classification is not forced.
                    Directory.CreateDirectory(mScreenWatermarkDir);
                    if (File.Exists(mPrintWatermarkSignalName))
                    {
                        windowActive = doc.ActiveWindow as Microsoft.Office.Interop.Word.Window;
                        if (windowActive.Caption.Length > 0)
                        {
                            if (mislabeled == true)
                            {
                                // Appended after IsMislabeled has filled labels, so it becomes the
                                // last array entry. Because labels is now non-empty,
                                // mislabelReason is also written to the JSON.
                                labels.Add("Mislabelled file");
                            }
                            string parcelContentJson = CreateJSONContent("", labelTextToShow, dependentLabelTextToShow, labels, timestamp, mislabelReason, windowActive.Caption);
                            PostPrintWatermarkInfo(parcelContentJson);
                            WriteLog(LogLevel.DEBUG, "DocumentBeforePrint: Parcel content: " + parcelContentJson);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Any exception is logged and swallowed. e.Cancel keeps whatever value it had, so
                // the print is not blocked by a failure here.
                WriteLog(LogLevel.EXCEPTION, "DocumentBeforePrint: " + x.Message);
            }
            finally
            {
                // Releases the runtime callable wrapper for the active window from either branch.
                // The document came from the event args and is not released here.
                if (windowActive != null)
                    Marshal.ReleaseComObject(windowActive);
            }
        }

        /// <summary>
        /// Builds a JSON object by string concatenation, with "title" always first. When block is
        /// true, only "block":true follows and all label data is ignored. Otherwise labelText,
        /// dependentLabelText, timestamp and fullFileName are added only when non-empty. For
        /// example, labelText "Internal" with labels ["Class:Internal"] gives
        /// {"title":"Doc1","labelText":"Internal","labels":["Class:Internal"]}.
        /// </summary>
        private string CreateJSONContent(string fullFileName, string labelTextToShow, string dependentLabelTextToShow, 
                                            List<string> labels, string timestamp, string mislabelReason = "", 
                                            string windowTitle = "", bool block = false)
        {
            var parcel = "{";

            parcel += "\"title\":\"" + windowTitle + "\"";

            if (block)
            {
                parcel += ",\"block\":true";
            }
            else
            {
                // Backslashes and double quotes are escaped; fields are added only when non-empty.
                if (labelTextToShow.Length > 0)
                    parcel += ",\"labelText\":\"" + labelTextToShow.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                if (dependentLabelTextToShow.Length > 0)
                    parcel += ",\"dependentLabelText\":\"" + dependentLabelTextToShow.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                if (timestamp.Length > 0)
                    parcel += ",\"timestamp\":\"" + timestamp.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                if (fullFileName.Length > 0)
                    parcel += ",\"fullFileName\":\"" + fullFileName.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                // mislabelReason is written only together with a non-empty labels array. A reason
                // passed with an empty list does not appear.
                if (labels.Count > 0)
                {
                    if (mislabelReason.Length > 0)
                        parcel += ",\"mislabelReason\":\"" + mislabelReason + "\"";

                    parcel += ",\"labels\":[";

                    // Counts items written so far, so a comma goes before every item except the
                    // first. It equals i throughout the loop.
                    int count = 0;
                    for (int i = 0; i < labels.Count; ++i)
                    {
                        if (count > 0) parcel += ",";
                        parcel += "\"" + labels[i].Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                        count++;
                    }
                    parcel += ']';
                }
            }

            parcel += '}';

            return parcel;
        }

        /// <summary>
        /// Finds the document in mSavedDocs by its IUnknown pointer and drops the reference the
        /// list held. COM returns the same IUnknown for the same object, so pointer equality
        /// identifies the document. GetIUnknownForObject adds a reference of its own, which is
        /// released at the end whether or not a match was found.
        /// </summary>
        private void RemoveDocumentFromList(Microsoft.Office.Interop.Word.Document doc)
        {
            IntPtr unknown = Marshal.GetIUnknownForObject(doc);
            lock (mSavedDocsLock)
            {
                foreach (var ptr in mSavedDocs)
                {
                    if (ptr == unknown)
                    {
                        Marshal.Release(ptr);
                        mSavedDocs.Remove(ptr);
                        // Breaking right after Remove keeps the foreach from continuing over a
                        // modified list. Only the first matching entry is removed.
                        break;
                    }
                }
            }
            Marshal.Release(unknown);
        }

        /// <summary>
        /// Passes the Office UI language ID to mLangStrings, or 0 when LanguageSettings is null.
        /// The finally releases the settings object even if the indexer throws, and that exception
        /// then reaches the caller.
        /// </summary>
        private void DefineLanguage()
        {
            int language = 0;
            var langage_settings = WordApp.LanguageSettings;
            if (langage_settings != null)
            {
                try
                {
                    language = langage_settings[MsoAppLanguageID.msoLanguageIDUI];
                }
                finally
                {
                    Marshal.ReleaseComObject(langage_settings);
                }
            }
            mLangStrings.SetLang(language);
        }

        /// <summary>
        /// Builds alternating placeholder and value strings, each ending in a null character, into
        /// a single string. For example: "%FILE%\0Report.docx\0%MISLABEL_REASON%\0Unclassified\0".
        /// </summary>
        private void ShowMislabeledPopup(string docName, string mislabelReason)
        {
            string patterns =
                "%FILE%" + "\0" +
                docName + "\0" +
                "%MISLABEL_REASON%" + "\0" +
                mislabelReason + "\0";

            MislabeledMessageBox(patterns);
        }

        /// <summary>
        /// Each wrapper below picks its entry point by process bitness. IntPtr.Size is 8 in a
        /// 64-bit process and 4 in a 32-bit one, so the variant matching the running host is
        /// called.
        /// </summary>
        public static int SelectFileClassification(string list)
        {
            return IntPtr.Size == 8 ? SelectFileClassification64(list) : SelectFileClassification32(list);
        }

        private static void MislabeledMessageBox(string patterns)
        {
            if (IntPtr.Size == 8)
                MislabeledMessageBox64(patterns);
            else
                MislabeledMessageBox32(patterns);
        }

        /// <summary>
        /// userDescription is filled by whichever variant runs, and its bool result is returned
        /// unchanged.
        /// </summary>
        private static bool GetOverrideClassifyJustification(string patterns, out string userDescription)
        {
            return IntPtr.Size == 8 ? GetOverrideClassifyJustification64(patterns, out userDescription) : GetOverrideClassifyJustification32(patterns, out userDescription);
        }

        private static void FileClassificationBlockedMessageBox(string patterns)
        {
            if (IntPtr.Size == 8)
                FileClassificationBlockedMessageBox64(patterns);
            else
                FileClassificationBlockedMessageBox32(patterns);
        }

        /// <summary>
        /// The returned integer comes straight from ShowMenu64 or ShowMenu32 with no mapping.
        /// </summary>
        private static int ChooseFileClassification(string header, string list, string prompt, string btnOKname, string btnCancelName)
        {
            return IntPtr.Size == 8 ? ShowMenu64(header, list, prompt, btnOKname, btnCancelName) : ShowMenu32(header, list, prompt, btnOKname, btnCancelName);
        }

        private static void SimpleMessageBox(string header, string prompt, string patterns, string btnOKname)
        {
            if (IntPtr.Size == 8)
                ShowSimpleMessageBox64(header, prompt, patterns, btnOKname);
            else
                ShowSimpleMessageBox32(header, prompt, patterns, btnOKname);
        }

        /// <summary>
        /// Signals an existing named event. OpenEvent does not create one, so if no event with this
        /// name exists the handle is zero and the Win32 error is logged instead.
        /// </summary>
        private void SendEvent(string eventName)
        {
            // The access right that SetEvent requires. No wider access is requested.
            const uint EVENT_MODIFY_STATE = 2;
            IntPtr eventHandle = OpenEvent(EVENT_MODIFY_STATE, false, eventName);
            if (eventHandle != IntPtr.Zero)
            {
                if (SetEvent(eventHandle) == false)
                    WriteLog(LogLevel.EXCEPTION, "SetEvent: ERROR = " + Marshal.GetLastWin32Error());
                else
                    WriteLog(LogLevel.DEBUG, "Sent event " + eventName);
            }
            else
                WriteLog(LogLevel.EXCEPTION, "OpenEvent: ERROR = " + Marshal.GetLastWin32Error());
        }

        /// <summary>
        /// Reports whether the document's IUnknown pointer is in mSavedDocs, comparing under
        /// mSavedDocsLock. The list is not changed, and the extra reference taken to obtain the
        /// pointer is released before returning.
        /// </summary>
        private bool AttemptedToSave(Microsoft.Office.Interop.Word.Document doc)
        {
            bool res = false;
            IntPtr unknown = Marshal.GetIUnknownForObject(doc);
            lock (mSavedDocsLock)
            {
                foreach (var ptr in mSavedDocs)
                {
                    if (ptr == unknown)
                    {
                        res = true;
                        break;
                    }
                }
            }
            Marshal.Release(unknown);
            return res;
        }

        /// <summary>
        /// Compares the active document with the state recorded before Save As: pointer, save
        /// format, full name and saved flag. If the format changed, a labelled document in a
        /// supported format is reclassified and saved; otherwise the visuals are refreshed. A
        /// changed format, name or saved flag clears the recorded state. If all three still match,
        /// the state is kept and the next CommandBarsUpdate sends the message again.
        /// </summary>
        private void ProcessAfterSaveAsEvent()
        {
            Microsoft.Office.Interop.Word.Document doc = null;
            IntPtr unknown = IntPtr.Zero;
            try
            {
                // Set first and cleared in finally, so it is true exactly while this method runs,
                // even when it throws.
                mOnProcessingAfterSaveAsEvent = true;
                doc = WordApp.ActiveDocument as Microsoft.Office.Interop.Word.Document;
                if (doc != null)
                {
                    unknown = Marshal.GetIUnknownForObject(doc);
                    // A matching IUnknown pointer means the active document is the one recorded. A
                    // different document is only logged, and the recorded state is kept.
                    if (mDocPtrBeforeSaveAs == unknown)
                    {
                        // A changed SaveFormat means the file now has a different format. The
                        // label name from GetAttributeXml is reapplied with Classify when the new
                        // format is supported.
                        if (mSaveFormatBeforeSaveAs != doc.SaveFormat)
                        {
                            WriteLog(LogLevel.DEBUG, "ProcessAfterSaveAsEvent: SaveFormat changed");
                            string timestamp = string.Empty;
                            string labelName = GetAttributeXml(doc, ref timestamp);
                            if (labelName.Length > 0)
                            {
                                if (IsSupportedFormat(doc) == true)
                                {
                                    bool b = false;
                                    try
                                    {
                                        // A document marked final is cleared before Classify. b
                                        // records this so the finally can mark it final again even
                                        // if Classify throws.
                                        if (Final(doc) == true)
                                        {
                                            doc.Final = false;
                                            b = true;
                                        }
                                        Classify(doc, labelName, Originator.Adhoc);
                                    }
                                    catch (Exception x)
                                    {
                                        WriteLog(LogLevel.EXCEPTION, "ProcessAfterSaveAsEvent-1: " + x.Message);
                                    }
                                    finally
                                    {
                                        if (b == true)
                                        {
                                            // we have to do this with the Alerts off to avoid
                                            // the Password Required popup -
                                            var wdAlerts = WordApp.DisplayAlerts;
                                            // The previous alert level is saved first and restored
                                            // right after setting Final, so alerts are off only
                                            // for that one assignment.
                                            WordApp.DisplayAlerts = WdAlertLevel.wdAlertsNone;
                                            doc.Final = true;
                                            WordApp.DisplayAlerts = wdAlerts;
                                        }
                                    }
                                    // this extra nuance makes the doc unsaved instead of
                                    // saved but changed property off
                                    // without it we would get the "save changes to doc"
                                    // popup
                                    doc.Save();
                                }
                                else
                                    UpdateVisuals();
                            }
                            else
                                UpdateVisuals();
                            // Clearing the pointer ends the tracking, and CommandBarsUpdate stops
                            // sending WM_SaveAsEvent once it is zero.
                            mDocPtrBeforeSaveAs = IntPtr.Zero;
                            mSaveFormatBeforeSaveAs = -1;
                            mFullDocNameBeforeSaveAs = string.Empty;
                            mSavedStateBeforeSaveAs = false;
                        }
                        else if (mFullDocNameBeforeSaveAs != doc.FullName)
                        {
                            // Same format but a new full name means a plain Save As under another
                            // name. There is nothing to reclassify, so only the tracking is
                            // cleared.
                            mDocPtrBeforeSaveAs = IntPtr.Zero;
                            mSaveFormatBeforeSaveAs = -1;
                            mFullDocNameBeforeSaveAs = string.Empty;
                            mSavedStateBeforeSaveAs = false;
                        }
                        else if (mSavedStateBeforeSaveAs != doc.Saved)
                        {
                            // The old saved flag is copied before the reset so the warning below
                            // can still test it.
                            bool savedStateBeforeSaveAs = mSavedStateBeforeSaveAs;
                            mDocPtrBeforeSaveAs = IntPtr.Zero;
                            mSaveFormatBeforeSaveAs = -1;
                            mFullDocNameBeforeSaveAs = string.Empty;
                            mSavedStateBeforeSaveAs = false;
                            if (savedStateBeforeSaveAs == true)
                            {
                                // we already know that a workaround for setting
                                // doc.Saved to false has worked
                                WriteLog(LogLevel.INFO, "ProcessAfterSaveAsEvent: WARNING - The document was saved and became unsaved!!!");
                                // in case mSavedStateBeforeSaveAs == false
                                // we get here if the user changes his mind
                                // and just does "Save As" with the same name
                            }
                        }
                    }
                    else
                        WriteLog(LogLevel.INFO, "ProcessAfterSaveAsEvent: DocPtrBeforeSaveAs != docPtr");
                }
                else
                    WriteLog(LogLevel.DEBUG, "ProcessAfterSaveAsEvent: ActiveDocument is NULL");
            }
            catch (Exception x)
            {
                WriteLog(LogLevel.EXCEPTION, "ProcessAfterSaveAsEvent: " + x.Message);
            }
            finally
            {
                // The IUnknown reference and the wrapper from ActiveDocument are released
                // separately, on every path including exceptions.
                if (unknown != IntPtr.Zero)
                    Marshal.Release(unknown);
                if (doc != null)
                    Marshal.ReleaseComObject(doc);
                mOnProcessingAfterSaveAsEvent = false;
            }
        }

        /// <summary>
        /// While a Save As is being tracked (mDocPtrBeforeSaveAs non-zero), WM_SaveAsEvent is
        /// handed to the module's SendMessage. The visuals are refreshed on every call regardless.
        /// </summary>
        private void adxWordAppEvents1_CommandBarsUpdate(object sender, EventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "CommandBarsUpdate");
            if (mDocPtrBeforeSaveAs != IntPtr.Zero)
            {
                base.SendMessage(WM_SaveAsEvent);
            }
            UpdateVisuals();
        }

        /// <summary>
        /// Writes a classification-change parcel file to mRequestsDirectory. The fields, each
        /// followed by a null character, are the tags "wrd" and "FCE", the full path, the initial
        /// "name:value", the new "name:value", the user description and "1" or "0" for
        /// blockedByUser. The built-in properties string follows, carrying its own null
        /// terminators.
        /// </summary>
        private void SendUserClassificationEvent(Microsoft.Office.Interop.Word.Document doc, 
                        string initialLabelName, string initialLabelValue, string newLabelName, string newLabelValue, 
                        string UserDescription, bool blockedByUser)
        {
            string parcelFileName = string.Empty;
            try
            {
                string delimiter = "\0";
                string parcelContent = "wrd" + delimiter;
                parcelContent += "FCE" + delimiter;
                parcelContent += doc.FullName + delimiter;
                // The pair is written only when the value is non-empty, but the delimiter is
                // always added so field positions stay fixed. For example, initial value "" gives
                // an empty field between two nulls.
                if (initialLabelValue.Length > 0)
                    parcelContent += initialLabelName + ":" + initialLabelValue;
                parcelContent += delimiter;
                if (newLabelValue.Length > 0)
                    parcelContent += newLabelName + ":" + newLabelValue;
                parcelContent += delimiter;
                parcelContent += UserDescription + delimiter;
                parcelContent += blockedByUser == true ? "1" : "0";
                parcelContent += delimiter;
                parcelContent += GetBuiltinDocumentProperties(doc);

                // The name ends in the current tick count (100-nanosecond units). Two calls
                // produce the same name only within the same tick.
                parcelFileName = Path.Combine(mRequestsDirectory, mParcelNamePrefix + DateTime.Now.Ticks.ToString());
                using (System.IO.FileStream fs = System.IO.File.Create(parcelFileName))
                {
                    // The file holds a 4-byte length followed by UTF-16LE text, and the length
                    // includes its own 4 bytes: 20 content bytes give a prefix of 24. BitConverter
                    // writes in machine byte order, which is little-endian on x86 and x64.
                    byte[] contentBytes = Encoding.Unicode.GetBytes(parcelContent);
                    byte[] lengthBytes = System.BitConverter.GetBytes(sizeof(Int32) + contentBytes.Length);
                    fs.Write(lengthBytes, 0, lengthBytes.Length);
                    fs.Write(contentBytes, 0, contentBytes.Length);
                }
                WriteLog(LogLevel.DEBUG, "SendClassificationEvent: event sent '" + parcelContent + "'");
            }
            catch (Exception x)
            {
                WriteLog(LogLevel.EXCEPTION, "SendClassificationEvent: " + x.Message);
                // The inner catch swallows any error from Delete, for example when the failure
                // came before the name was built and parcelFileName is still empty.
                try
                {
                    // The parcel file is deleted only when writing it failed, so a complete
                    // parcel stays for the agent to pick up.
                    File.Delete(parcelFileName);
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// True only when attribute equals the first entry of mMenuItems. An empty list gives
        /// false. The read happens under mSettingsLock.
        /// </summary>
        private bool IsTopAttribute(string attribute)
        {
            lock (mSettingsLock)
            {
                if (mMenuItems.Count > 0 && attribute == mMenuItems[0])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the foreground window only if the host's active window is active and not
        /// minimized, and the foreground title starts with the window caption cut at its last '.'.
        /// For example, caption "Report.docx" becomes "Report", which matches a title "Report.docx
        /// - Word". A caption without a dot is compared whole. Otherwise, or on any exception, it
        /// returns null.
        /// </summary>
        private WindowHandle GetHostAppWindowHandle()
        {
            WindowHandle res = null;
            Microsoft.Office.Interop.Word.Window appActiveWindow = null;
            try
            {
                appActiveWindow = WordApp.ActiveWindow;
                WriteLog(LogLevel.DEBUG, "GetHostAppWindowHandle: appActiveWindow.Active = " + appActiveWindow.Active.ToString());
                WriteLog(LogLevel.DEBUG, "GetHostAppWindowHandle: appActiveWindow.Caption = " + appActiveWindow.Caption);
                WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: appActiveWindow.WindowState = " + appActiveWindow.WindowState.ToString());
                if (appActiveWindow.Active == false || appActiveWindow.WindowState == WdWindowState.wdWindowStateMinimize)
                    return null;

                string strTitleFG = string.Empty;
                IntPtr hWndForeground = GetForegroundWindow();
                if (hWndForeground != IntPtr.Zero)
                {
                    WriteLog(LogLevel.DEBUG, "GetHostAppWindowHandle: hWndForeground = " + hWndForeground.ToString());
                    // GetWindowText copies at most 511 characters plus a terminator and returns
                    // the length copied. A zero result, for no title or a failure, leaves no
                    // handle to return.
                    System.Text.StringBuilder titleBuffer_fg = new System.Text.StringBuilder(512);
                    if (GetWindowText(hWndForeground, titleBuffer_fg, 512) > 0)
                    {
                        strTitleFG = titleBuffer_fg.ToString();
                        if (strTitleFG.Length > 0)
                        {
                            WriteLog(LogLevel.DEBUG, "GetHostAppWindowHandle: ForegroundWindowTitle = " + strTitleFG);
                            string docNameInApp = appActiveWindow.Caption;
                            int index = docNameInApp.LastIndexOf('.');
                            if (index != -1)
                                docNameInApp = docNameInApp.Remove(index);
                            if (strTitleFG.StartsWith(docNameInApp))
                                res = new WindowHandle(hWndForeground);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                WriteLog(LogLevel.EXCEPTION, "GetHostAppWindowHandle: " + x.Message);
            }
            finally
            {
                if (appActiveWindow != null)
                    Marshal.ReleaseComObject(appActiveWindow);
            }
            return res;
        }

        // read Document Summary properties of a Word document and append them to a string, using
        // a separator
        private string GetBuiltinDocumentProperties(Microsoft.Office.Interop.Word.Document doc)
        {
            // Produces 18 fields: one per property in the list below plus "Content status", each
            // followed by a null character. The receiver can therefore locate fields by position.
            string builtinProperties = string.Empty;
            string delimiter = "\0";
            WdBuiltInProperty[] properties =
            {
                    WdBuiltInProperty.wdPropertyTitle,
                    WdBuiltInProperty.wdPropertySubject,
                    WdBuiltInProperty.wdPropertyAuthor,
                    WdBuiltInProperty.wdPropertyCategory,
                    WdBuiltInProperty.wdPropertyKeywords,
                    WdBuiltInProperty.wdPropertyComments,
                    WdBuiltInProperty.wdPropertyRevision,
                    WdBuiltInProperty.wdPropertyTimeCreated,
                    WdBuiltInProperty.wdPropertyTimeLastSaved,
                    WdBuiltInProperty.wdPropertyLastAuthor,
                    WdBuiltInProperty.wdPropertyTimeLastPrinted,
                    WdBuiltInProperty.wdPropertyPages,
                    WdBuiltInProperty.wdPropertyWords,
                    WdBuiltInProperty.wdPropertyVBATotalEdit,
                    WdBuiltInProperty.wdPropertyTemplate,
                    WdBuiltInProperty.wdPropertyCompany,
                    WdBuiltInProperty.wdPropertyManager
                };
            Microsoft.Office.Core.DocumentProperties dp = null;
            try
            {
                // Only a change from saved to unsaved caused by this read is undone. A document
                // that was already unsaved is left alone.
                bool savedStateBeforeGettingDSP = doc.Saved;
                dp = doc.BuiltInDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                if (savedStateBeforeGettingDSP == true && doc.Saved == false)
                {
                    // we have to do it to restore UI state
                    doc.Saved = true;
                }
                foreach (var key in properties)
                {
                    Microsoft.Office.Core.DocumentProperty prop = null;
                    
                    string strValue = string.Empty;
                    // Any failure reading one property, including a null Value, leaves that field
                    // empty. The finally still appends the delimiter, so later fields keep their
                    // positions.
                    try
                    {
                        prop = dp[key] as Microsoft.Office.Core.DocumentProperty;
                        if (prop != null)
                        {
                            if (key == WdBuiltInProperty.wdPropertyTimeCreated ||
                                key == WdBuiltInProperty.wdPropertyTimeLastSaved ||
                                key == WdBuiltInProperty.wdPropertyTimeLastPrinted)
                            {
                                // Date values are converted to UTC first, because the "u" format
                                // does not convert; it only appends Z. The space is then replaced,
                                // giving yyyy-MM-ddTHH:mm:ssZ. A non-DateTime value for these keys
                                // gives an empty field.
                                if (prop.Value.GetType().Name == "DateTime")
                                {
                                    DateTime t = prop.Value;
                                    t = t.ToUniversalTime();
                                    strValue = t.ToString("u").Replace(" ", "T");
                                }
                            }
                            else
                            {
                                strValue = prop.Value.ToString();
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        builtinProperties += strValue + delimiter;
                        if (prop != null)
                            Marshal.ReleaseComObject(prop);
                    }
                }
                Microsoft.Office.Core.DocumentProperty prop1 = null;
                string str = string.Empty;
                try
                {
                    // Looked up by its name string rather than a WdBuiltInProperty value. If it is
                    // missing or fails, the last field is empty.
                    prop1 = dp["Content status"] as Microsoft.Office.Core.DocumentProperty;
                    if (prop1 != null)
                        str = prop1.Value.ToString();
                }
                catch (Exception)
                {
                }
                finally
                {
                    builtinProperties += str + delimiter;
                    if (prop1 != null)
                        Marshal.ReleaseComObject(prop1);
                }
            }
            catch (Exception)
            {
                // If something outside the per-property handlers fails, such as getting the
                // collection, the partial text is replaced by 18 empty fields, matching the count
                // on success.
                builtinProperties = string.Empty;
                int count = properties.Length + 1;
                while (count-- > 0)
                    builtinProperties += delimiter;
            }
            finally
            {
                if (dp != null)
                    Marshal.ReleaseComObject(dp);
            }
            return builtinProperties;
        }

        /// <summary>
        /// Collects every built-in property whose Value is non-null as "Name : value" lines, shows
        /// them in a message box and returns the same text. Properties whose Value throws are
        /// skipped. Any other failure returns whatever was collected before it.
        /// </summary>
        private string GetBuiltinProperties(Microsoft.Office.Interop.Word.Document doc)
        {
            string properties = string.Empty;
            Microsoft.Office.Core.DocumentProperties dp = null;
            try
            {
                dp = doc.BuiltInDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                foreach (Microsoft.Office.Core.DocumentProperty prop in dp)
                {
                    object value = null;
                    try
                    {
                        value = prop.Value;
                        if (value != null)
                            properties += string.Format("{0} : {1}{2}", prop.Name, value, System.Environment.NewLine);
                    }
                    catch
                    {
                    }
                }
                System.Windows.Forms.MessageBox.Show(properties);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (dp != null)
                    Marshal.ReleaseComObject(dp);
            }
            return properties;
        }

        /// <summary>
        /// A lower index in mMenuItems ranks higher, so the result is true when agentValue sits
        /// before currentValue. A currentValue not in the list gets index Count, so any listed
        /// agentValue ranks higher. An unlisted agentValue gets -1 from IndexOf and also counts as
        /// higher. For example, with items [A,B,C] and current C (index 2), agent B (index 1) gives
        /// true and agent C gives false.
        /// </summary>
        private bool AgentValueIsHigher(string agentValue, string currentValue)
        {
            lock (mSettingsLock)
            {
                // ELVEDOR recommended classifications can have values which are not present
                // in local lookup (the case is ELVEDOR client is upper versions with new markings in
                // lookup that local client does not know about)
                int currentValueIndex = mMenuItems.IndexOf(currentValue);
                if (currentValueIndex == -1)
                    currentValueIndex = mMenuItems.Count;
                if (mMenuItems.IndexOf(agentValue) < currentValueIndex)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

/*
 * Handles Excel workbook events for a classification add-in: opening, printing, saving and custom
 * XML part deletion. It checks whether a workbook carries a valid classification label and uses
 * that result to block printing or to add watermark data. Workbooks are tracked in lists keyed by
 * their IUnknown pointer, and each entry holds a pointer reference that has to be released when
 * the entry is removed. Handlers first copy the shared settings while holding mSettingsLock and
 * then work from those copies. Data leaves the process as JSON watermark text, as null-delimited
 * parcel files and through static wrappers that call 32- or 64-bit native dialogs depending on the
 * process bitness.
 */
namespace EvvoTo
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Extensibility;

    using Excel = Microsoft.Office.Interop.Excel;
    using Office = Microsoft.Office.Core;

    using VBIDE = Microsoft.Vbe.Interop;

    using AddinExpress.MSO;
    using AddinExpress.XL;

    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Removes the workbook's entry from mClassifiedDocsNordato and drops the reference that
        /// entry held. Entries are matched by IUnknown pointer, because COM identity compares
        /// reliably only through IUnknown.
        /// </summary>
        private void UnregisterFromClassifiedDocsNordato(Excel.Workbook doc)
        {
            // Starting at Zero lets finally release only a pointer that GetIUnknownForObject
            // actually returned.
            IntPtr id = IntPtr.Zero;
            try
            {
                // GetIUnknownForObject adds a reference to the workbook, which finally balances on
                // every path, including when an exception is thrown.
                id = Marshal.GetIUnknownForObject(doc);
                lock (mClassifiedDocsLock)
                {
                    // The loop removes only the first matching entry. If no entry matches, the
                    // list is left unchanged.
                    for (int i = 0; i < mClassifiedDocsNordato.Count; i++)
                    {
                        if (id == mClassifiedDocsNordato[i].docPtr)
                        {
                            Marshal.Release(mClassifiedDocsNordato[i].docPtr);
                            mClassifiedDocsNordato.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "UnregisterFromClassifiedDocsT: " + e.Message);
            }
            finally
            {
                // This pointer is the lookup key obtained above and is separate from the reference
                // the list entry held.
                if (id != IntPtr.Zero)
                    Marshal.Release(id);
            }
        }

        /// <summary>
        /// If the part being removed has a root element named mAttributeInternal, a copy of its XML
        /// is added to the same parts collection. The new part's Id is then stored in the matching
        /// mClassifiedDocs entry, so the entry points at a part that still exists. Parts without
        /// that root element are ignored.
        /// </summary>
        private void XMLPartBeforeDelete(Office.CustomXMLPart OldPart)
        {
            Office.CustomXMLNode node = null;
            Office.CustomXMLParts parts = null;
            Office.CustomXMLPart part = null;
            Excel.Workbook workbook = null;
            IntPtr id = IntPtr.Zero;

            try
            {
                // The XPath "/" plus the name matches only a root element with that name. A null
                // result means the part is unrelated and nothing is copied.
                node = OldPart.SelectSingleNode("/" + mAttributeInternal);
                if (node != null)
                {
                    // The parent of a custom XML part is its CustomXMLParts collection, and the
                    // parent of that collection is the workbook fetched below.
                    parts = OldPart.Parent as Office.CustomXMLParts;
                    string xml = OldPart.XML;
                    // Add creates a separate part with its own Id, so the label XML survives the
                    // deletion of OldPart.
                    part = parts.Add(xml);
                    workbook = parts.Parent as Excel.Workbook;

                    // The workbook is matched by IUnknown pointer, in the same way as the other
                    // tracked-document lookups.
                    id = Marshal.GetIUnknownForObject(workbook);

                    lock (mClassifiedDocsLock)
                    {
                        for (int i = 0; i < mClassifiedDocs.Count; i++)
                        {
                            if (id == mClassifiedDocs[i].docPtr)
                            {
                                // If the workbook is not registered, the copied part still stays
                                // in the workbook, but no entry records its Id.
                                mClassifiedDocs[i].xmlPartId = part.Id;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "XMLPartBeforeDelete: " + e.Message);
            }
            finally
            {
                // Every COM wrapper obtained here is released through ReleaseComObject. The raw
                // IUnknown pointer needs Marshal.Release instead. OldPart belongs to the caller
                // and is not released here.
                if (part != null)
                    Marshal.ReleaseComObject(part);
                if (parts != null)
                    Marshal.ReleaseComObject(parts);
                if (id != IntPtr.Zero)
                    Marshal.Release(id);
                if (workbook != null)
                    Marshal.ReleaseComObject(workbook);
                if (node != null)
                    Marshal.ReleaseComObject(node);
            }
        }

        /// <summary>
        /// Every out value is set to empty before dispatching, so callers always get defined
        /// strings. An integration with no case returns false, which means it is treated as
        /// correctly labelled. The NORDATO check takes no timestamp, so timestamp stays empty for
        /// it.
        /// </summary>
        private bool IsMislabeled(INTEGRATION_TYPE integration, Excel.Workbook doc, out string labelTextToShow, out string dependentLabelTextToShow, out List<string> labels, out string timestamp, out string mislabelReason)
        {
            labelTextToShow = String.Empty;
            dependentLabelTextToShow = String.Empty;
            labels = new List<string>();
            timestamp = String.Empty;
            mislabelReason = String.Empty;
            switch (integration)
            {
                case INTEGRATION_TYPE.ELVEDOR:
                    return IsMislabeledELVEDOR(doc, ref labelTextToShow, ref dependentLabelTextToShow, ref labels, ref timestamp, ref mislabelReason);
                case INTEGRATION_TYPE.NORDATO:
                    return IsMislabeledNordato(doc, ref labelTextToShow, ref dependentLabelTextToShow, ref labels, ref mislabelReason);
                case INTEGRATION_TYPE.MS:
                    return IsMislabeledMSIP(doc, ref labelTextToShow, ref dependentLabelTextToShow, ref labels, ref timestamp, ref mislabelReason);
            }
            return false;
        }

        /// <summary>
        /// Runs the checks in a fixed order. The label must be present in the attribute XML, its
        /// name must equal the configured main label name, its value must be one of the configured
        /// values, and the custom property named after the label must hold that same value. The
        /// first check that fails sets the reason and returns true. For example, a label
        /// Class=Internal with a matching property gives labels ["Class:Internal"] and returns
        /// false.
        /// </summary>
        private bool IsMislabeledELVEDOR(Excel.Workbook doc, ref string labelTextToShow, ref string dependentLabelTextToShow, ref List<string> labels, ref string timestamp, ref string mislabelReason)
        {
            string labelName;
            string labelValue;
            bool selfauthored;
            string customXmlName;
            string customXmlValue;
            // The timestamp is written straight into the caller's variable, so it is filled in
            // even when the method reports the workbook as mislabelled.
            GetAttributeXmlEx(doc, out labelName, out labelValue, out selfauthored, out customXmlName, out customXmlValue, out timestamp);
            if (labelName.Length == 0 || labelValue.Length == 0)
            {
                mislabelReason = "Unclassified";
                return true;
            }


            // The configuration is read under mSettingsLock so the checks see one consistent
            // configuration. Each early return releases the lock when it leaves the lock block.
            lock (mSettingsLock)
            {
                int index;

                if (labelName != mClassificationCfg.mainLabelName)
                {
                    mislabelReason = "Unrecognized Classification Label Name";
                    return true;
                }
                index = FindValue(labelValue, mClassificationCfg.mainLabelValues);
                if (index == -1)
                {
                    mislabelReason = "Unrecognized Classification Label Value";
                    return true;
                }

 
                string property = GetCustomProperty(doc, labelName);
                // An empty property means no custom property with the label's name exists, and a
                // different value also counts as a mismatch.
                if ((property.Length == 0) || (property != labelValue))
                {
                    mislabelReason = "Classification Label Name or Value is missing from Custom Properties";
                    return true;
                }

                // index is valid here because a result of -1 has already returned above.
                labelTextToShow = mClassificationCfg.mainLabelValues[index].text;
                labels.Add(labelName + ":" + labelValue);
                
            }
            return false;
        }



        /// <summary>
        /// Uses ordinal, case-sensitive string equality and returns the first matching position. It
        /// returns -1 for an empty list or when there is no match.
        /// </summary>
        private int FindValue(string value, List<ClassificationValue> values)
        {
            for (int x = 0; x < values.Count; x++)
            {
                if (value == values[x].name)
                    return x;
            }
            return -1;
        }

        /// <summary>
        /// Any exception is logged and the count stays 0, so a failure to read signatures is
        /// reported as unsigned.
        /// </summary>
        private bool IsSigned(Excel.Workbook doc)
        {
            Office.SignatureSet signatureSet = null;
            int numberOfSignatures = 0;
            try
            {
                signatureSet = doc.Signatures;
                numberOfSignatures = signatureSet.Count;
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "IsSigned: " + e.Message);
            }
            finally
            {
                if (signatureSet != null)
                    Marshal.ReleaseComObject(signatureSet);
            }

            return numberOfSignatures > 0 ? true : false;
        }


        /// <summary>
        /// Builds a double-null-terminated list for the native menu: each item is followed by \0
        /// and one more \0 ends the list. For example, items A and B give "A\0B\0\0". The returned
        /// index is looked up in the snapshot taken under the lock, so it matches the menu shown
        /// even if mMenuItems changes later. A negative index leaves selection empty.
        /// </summary>
        private int ShowClassificationMenu(out string selection)
        {
            selection = string.Empty;

            List<string> listedSelections = new List<string>();
            string patterns = string.Empty;
            int index;
            lock (mSettingsLock)
            {
                foreach (string value in mMenuItems)
                {
                    listedSelections.Add(value);
                    patterns += value + "\0";
                }
                patterns += "\0";
            }
            index = SelectFileClassification(patterns);
            if (index >= 0)
                selection = listedSelections[index];
            return index;
        }

        private void adxExcelAppEvents1_WindowResize(object sender, object hostObj, object window)
        {
            WriteLog(LogLevel.DEBUG, "WindowResize");

            // The visuals are refreshed whatever mPluginState is, whereas WindowActivate returns
            // early when the plugin is off.
            UpdateVisuals(false);
        }

        private void AddinModule_OnTaskPaneBeforeShow(object sender, ADXTaskPaneShowEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "OnTaskPaneBeforeShow");

            UpdateVisuals(false);
        }

        private void AddinModule_OnTaskPaneAfterShow(object sender, AddinExpress.MSO.ADXTaskPane.ADXCustomTaskPaneInstance instance)
        {
            WriteLog(LogLevel.DEBUG, "OnTaskPaneAfterShow");
        }

        private void adxExcelAppEvents1_WorkbookOpen(object sender, object hostObj)
        {
            WriteLog(LogLevel.DEBUG, "WorkbookOpen");

            // The visuals are refreshed before the plugin-off check, so they update even when no
            // classification work follows.
            UpdateVisuals(false);

            if (mPluginState == PLUGIN_STATUS.OFF) return;

            INTEGRATION_TYPE integration;
            CLASSIFICATION_STATUS classificationStatus;
            bool forceCorrectClassification;
            // A snapshot of the settings is taken once so the rest of the handler does not need to
            // hold the lock.
            lock (mSettingsLock)
            {
                integration = mIntegration;
                classificationStatus = mClassificationStatus;
                forceCorrectClassification = mForceCorrectClassification;
            }
            if (integration == INTEGRATION_TYPE.NORDATO)
            {
                Excel.Workbook doc = hostObj as Excel.Workbook;
                if (doc != null)
                {
                    WriteLog(LogLevel.DEBUG, "WorkbookOpen: " + doc.Name);
                    // A workbook goes into the Nordato list only when overriding is disallowed or
                    // a justification is required, and only if a label name was found in its
                    // custom properties.
                    if ((mAllowOverrideClassification == false) || (mForceUserToJustify == true))
                    {
                        string labelName;
                        string labelValue;
                        FindLabelInCustomProperties(doc, out labelName, out labelValue);
                        if (labelName.Length > 0)
                        {
                            RegisterInClassifiedDocsNordato(doc, labelName, labelValue);
                            WriteLog(LogLevel.DEBUG, "WorkbookOpen: " + labelName + ": " + labelValue);
                        }
                    }
                    if (forceCorrectClassification == true)
                    {
                        string labelTextToShow;
                        string dependentLabelTextToShow;
                        List<string> labels = new List<string>();
                        string timestamp;
                        // The reason is written into the mMislabelReason field, and the workbook
                        // name goes into mDocumentOpenName. Neither is shown here; the timer is
                        // started instead.
                        if (IsMislabeled(integration, doc, out labelTextToShow, out dependentLabelTextToShow, out labels, out timestamp, out mMislabelReason) == true)
                        {
                            mDocumentOpenMislabeledTimer.Start();
                            mDocumentOpenName = doc.Name;
                        }
                    }
                }
                // The Nordato path returns here and skips generic registration.
                return;
            }
            // This is the path for integrations other than Nordato. The workbook is registered in
            // the generic list whenever classification is not OFF.
            if (classificationStatus != CLASSIFICATION_STATUS.OFF)
            {
                Excel.Workbook doc = hostObj as Excel.Workbook;
                RegisterInClassifiedDocs(doc);
            }
        }

        private void adxExcelAppEvents1_NewWorkbook(object sender, object hostObj)
        {
            WriteLog(LogLevel.DEBUG, "NewWorkbook");
        }

        private void adxExcelAppEvents1_WindowActivate(object sender, object hostObj, object window)
        {
            if (mPluginState == PLUGIN_STATUS.OFF) return;

            WriteLog(LogLevel.DEBUG, "WindowActivate");

            UpdateVisuals(false);
        }

        private void adxExcelAppEvents1_WindowDeactivate(object sender, object hostObj, object window)
        {
        }

        /// <summary>
        /// Either cancels printing of a mislabelled workbook, or sends watermark JSON for the
        /// active window when the print-watermark signal file exists. Exceptions are logged and do
        /// not stop the print.
        /// </summary>
        private void adxExcelAppEvents1_WorkbookBeforePrint(object sender, ADXHostBeforeActionEventArgs e)
        {
            if ((mPluginState == PLUGIN_STATUS.OFF) || (mIntegration == INTEGRATION_TYPE.UNDEFINED)) return;

            Excel.Workbook doc = e.HostObject as Excel.Workbook;
            if (doc == null) return;

            INTEGRATION_TYPE integration;
            CLASSIFICATION_STATUS classificationStatus;
            lock (mSettingsLock)
            {
                integration = mIntegration;
                classificationStatus = mClassificationStatus;
            }

            WriteLog(LogLevel.DEBUG, "WorkbookBeforePrint");

            Excel.Window window = null;

            try
            {
                // With classification disabled, only the window title goes into the watermark.
                if (integration == INTEGRATION_TYPE.DISABLED)
                {
                    // CreateDirectory does nothing when the directory already exists. Watermark
                    // data is posted only while the signal file is present.
                    Directory.CreateDirectory(mScreenWatermarkDir);
                    if (File.Exists(mPrintWatermarkSignalName))
                    {
                        window = ExcelApp.ActiveWindow;
                        string title = window.Caption as string;
                        // An empty caption skips posting, so no watermark data is sent for that
                        // print.
                        if (title.Length > 0)
                        {
                            string stringToEmbed = CreateJSONContent(String.Empty, String.Empty, String.Empty, new List<string>(), String.Empty, String.Empty, title);
                            PostPrintWatermarkInfo(stringToEmbed);
                            WriteLog(LogLevel.DEBUG, "WorkbookBeforePrint: Parcel content: " + stringToEmbed);
                        }
                    }
                }
                else
                {
                    string labelNameBrowser;
                    string labelValueBrowser;
                    List<string> labelIds;
                    string labelTextToShowBrowser;
                    string mislabelReasonBrowser;
                    // IsMislabeled fills these variables by position: label text, dependent label
                    // text, labels, timestamp and reason. CreateJSONContent below takes them in
                    // that same order, so each value ends up in its matching JSON field despite
                    // the variable names.
                    bool force = IsMislabeled(integration, doc, out labelNameBrowser, out labelValueBrowser, out labelIds, out labelTextToShowBrowser, out mislabelReasonBrowser);
                    // Printing is blocked only for integrations other than ELVEDOR and MS. For
                    // those two a mislabelled workbook still prints, and "Mislabelled file" is
                    // added to the watermark labels.
                    if (mForceCorrectClassification == true && integration != INTEGRATION_TYPE.ELVEDOR && integration != INTEGRATION_TYPE.MS)
                    {
                        if (force == true)
                        {
                            // BeforePrint does not support MessageBox().
                            ShowMislabeledPopup(doc.Name, mislabelReasonBrowser);

                            // Setting Cancel stops Excel's print. The early return skips posting
                            // any watermark data.
                            e.Cancel = true;
                            WriteLog(LogLevel.DEBUG, "WorkbookBeforePrint: Cancelled");
                            return;
                        }
                    }

                    Directory.CreateDirectory(mScreenWatermarkDir);
                    if (File.Exists(mPrintWatermarkSignalName))
                    {
                        window = ExcelApp.ActiveWindow;
                        string title = window.Caption as string;
                        if (title.Length > 0)
                        {
                            // Adding this entry makes the labels list non-empty. CreateJSONContent
                            // writes mislabelReason only in that case, so a mislabelled workbook
                            // always gets its reason in the JSON.
                            if (force == true)
                                labelIds.Add("Mislabelled file");
                            string stringToEmbed = CreateJSONContent(String.Empty, labelNameBrowser, labelValueBrowser, labelIds, labelTextToShowBrowser, mislabelReasonBrowser, title);
                            PostPrintWatermarkInfo(stringToEmbed);
                            WriteLog(LogLevel.DEBUG, "WorkbookBeforePrint: Parcel content: " + stringToEmbed);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                WriteLog(LogLevel.EXCEPTION, "WorkbookBeforePrint: " + exception.Message);
            }
            finally
            {
                // The window wrapper comes from ActiveWindow and is released on every path,
                // including cancel and exception.
                if (window != null)
                    Marshal.ReleaseComObject(window);
            }


        }

        /// <summary>
        /// Builds the watermark JSON by hand. Backslashes and double quotes are escaped in label
        /// text, dependent label text, timestamp, file name and labels. The title and mislabel reason are inserted
        /// without escaping. With block set, only title and block are written. mislabelReason is
        /// written only when at least one label exists. Example: title "Book1", one label "L:V"
        /// gives {"title":"Book1","labels":["L:V"]}.
        /// </summary>
        private string CreateJSONContent(string fullFileName, string labelTextToShow, string dependentLabelTextToShow, List<string> labels, string timestamp, string mislabelReason = "", string windowTitle = "", bool block = false)
        {
            string stringToEmbed = "{\"title\":\"" + windowTitle + "\"";
            if (block == true)
            {
                stringToEmbed = stringToEmbed + ",\"block\":true";
            }
            else
            {
                if (labelTextToShow.Length > 0)
                {
                    stringToEmbed = stringToEmbed + ",\"labelText\":\"" + labelTextToShow.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                }

                if (dependentLabelTextToShow.Length > 0)
                {
                    stringToEmbed = stringToEmbed + ",\"dependentLabelText\":\"" + dependentLabelTextToShow.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                }

                if (timestamp.Length > 0)
                {
                    stringToEmbed = stringToEmbed + ",\"timestamp\":\"" + timestamp.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                }

                if (fullFileName.Length > 0)
                {
                    stringToEmbed = stringToEmbed + ",\"fullFileName\":\"" + fullFileName.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                }

                // With no labels, both mislabelReason and the labels array are left out.
                if (labels.Count > 0)
                {
                    if (mislabelReason.Length > 0)
                    {
                        stringToEmbed = stringToEmbed + ",\"mislabelReason\":\"" + mislabelReason + "\"";
                    }
                    stringToEmbed = stringToEmbed + ",\"labels\":[";
                    for (int x = 0; x < labels.Count; x++)
                    {
                        // A comma goes before every element except the first. For example, labels
                        // A and B give ["A","B"].
                        if (x > 0)
                            stringToEmbed = stringToEmbed + ",";
                        stringToEmbed = stringToEmbed + "\"" + labels[x].Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                    }
                    stringToEmbed = stringToEmbed + "]";
                }
            }
            stringToEmbed = stringToEmbed + "}";

            return stringToEmbed;
        }

        /// <summary>
        /// Removes the first saved-document pointer equal to this workbook's IUnknown and releases
        /// the reference that entry held. The break leaves the loop right after the removal, so
        /// enumeration does not continue over the changed collection. The lookup pointer is
        /// released at the end whether or not a match was found.
        /// </summary>
        void RemoveDocumentFromList(Excel.Workbook doc)
        {
            IntPtr p = Marshal.GetIUnknownForObject(doc);
            lock (mSavedDocsLock)
            {
                foreach (IntPtr pp in mSavedDocs)
                {
                    if (pp == p)
                    {
                        Marshal.Release(pp);
                        mSavedDocs.Remove(pp);
                        break;
                    }
                }
            }
            Marshal.Release(p);
        }

        private void DefineLanguage()
        {
            // Stays 0 when LanguageSettings is null, and SetLang then receives 0.
            int msoUI = 0;

            Office.LanguageSettings langsettings = ExcelApp.LanguageSettings;
            if (langsettings != null)
            {
                try
                {
                    // This try has no catch, so an exception from get_LanguageID propagates after
                    // finally has released the settings object.
                    msoUI = langsettings.get_LanguageID(Office.MsoAppLanguageID.msoLanguageIDUI);
                }
                finally
                {
                    Marshal.ReleaseComObject(langsettings);
                }
            }

            mLangStrings.SetLang(msoUI);
        }

        private void ShowMislabeledPopup(string docName, string mislabelReason)
        {
            // Alternates placeholder and value, each ending in \0. For example, "Book1" with the
            // reason "Unclassified" gives "%FILE%\0Book1\0%MISLABEL_REASON%\0Unclassified\0".
            string patterns = "%FILE%\0" + docName + "\0%MISLABEL_REASON%\0" + mislabelReason + "\0";

            MislabeledMessageBox(patterns);
        }

        /// <summary>
        /// IntPtr.Size is 8 in a 64-bit process, which selects the native entry point that matches
        /// the process bitness. The wrappers below choose between 64- and 32-bit entry points the
        /// same way.
        /// </summary>
        public static int SelectFileClassification(string list)
        {
            if (IntPtr.Size == 8)
                return SelectFileClassification64(list);
            else
                return SelectFileClassification32(list);

        }

        public static void MislabeledMessageBox(string patterns)
        {
            if (IntPtr.Size == 8)
                MislabeledMessageBox64(patterns);
            else
                MislabeledMessageBox32(patterns);
        }

        public static bool GetOverrideClassifyJustification(string patterns, out string userDescription)
        {
            if (IntPtr.Size == 8)
                return GetOverrideClassifyJustification64(patterns, out userDescription);
            else
                return GetOverrideClassifyJustification32(patterns, out userDescription);
        }

        public static void FileClassificationBlockedMessageBox(string patterns)
        {
            if (IntPtr.Size == 8)
                FileClassificationBlockedMessageBox64(patterns);
            else
                FileClassificationBlockedMessageBox32(patterns);
        }

        /// <summary>
        /// Returns the index that the native menu returned.
        /// </summary>
        public static int ChooseFileClassification(string header, string list, string prompt, string btnOKname, string btnCancelName)
        {
            if (IntPtr.Size == 8)
                return ShowMenu64(header, list, prompt, btnOKname, btnCancelName);
            else
                return ShowMenu32(header, list, prompt, btnOKname, btnCancelName);
        }

        public static void SimpleMessageBox(string header, string prompt, string patterns, string btnOKname)
        {
            if (IntPtr.Size == 8)
                ShowSimpleMessageBox64(header, prompt, patterns, btnOKname);
            else
                ShowSimpleMessageBox32(header, prompt, patterns, btnOKname);
        }

        /// <summary>
        /// OpenEvent only opens an event that already exists. If no event has that name, the call
        /// returns Zero and the failure is logged instead of signalled.
        /// </summary>
        private void SendEvent(string eventName)
        {
            IntPtr evt = OpenEvent(0x0002, false, eventName);
            if (evt != IntPtr.Zero)
            {
                // Both failures log GetLastWin32Error as the numeric error code.
                if (SetEvent(evt) == false)
                    WriteLog(LogLevel.EXCEPTION, "SetEvent: ERROR = " + Marshal.GetLastWin32Error());
                else
                    WriteLog(LogLevel.DEBUG, "Sent event " + eventName);
            }
            else
                WriteLog(LogLevel.EXCEPTION, "OpenEvent: ERROR = " + Marshal.GetLastWin32Error());
        }

        /// <summary>
        /// Tests membership by comparing this workbook's IUnknown with the stored pointers. The
        /// temporary pointer is released after the lock, whatever the result.
        /// </summary>
        private bool AttemptedToSave(Excel.Workbook doc)
        {
            bool saved = false;
            IntPtr pointer = Marshal.GetIUnknownForObject(doc);
            lock (mSavedDocsLock)
            {
                foreach (IntPtr p in mSavedDocs)
                {
                    if (p == pointer)
                    {
                        saved = true;
                        break;
                    }
                }
            }
            Marshal.Release(pointer);

            return saved;
        }

        private void adxExcelAppEvents1_WorkbookAfterSave(object sender, object workbook, bool success)
        {
            if (success == false)
                return;

            // Metadata is restored only for the ELVEDOR integration, and only after a successful
            // save.
            if ((mPluginState == PLUGIN_STATUS.OFF) || (mIntegration != INTEGRATION_TYPE.ELVEDOR)) return;

            WriteLog(LogLevel.DEBUG, "WorkbookAfterSave");

            Excel.Workbook doc = workbook as Excel.Workbook;
            // Nothing is restored while the add-in is closing.
            if (mOnClosing == false)
            {
                // prevent unintentional rerun of WorkbookAfterSave upon Save() at the end of this method
                mOnProcessingAfterSaveAsEvent = true;

                try
                {
                    // if format changed when using Save-As, we need to restore the payload
                    if (doc.FileFormat != mFileFormatBeforeSave)
                    {
                        string labelxml = string.Empty;
                        // If no attribute XML exists or the new format is unsupported, only the
                        // visuals are refreshed.
                        string buf = GetAttributeXml(doc, ref labelxml);
                        if ((buf.Length > 0) && IsSupportedFormat(doc) == true)
                        {
                            SaveAttributeXml(doc, buf, Originator.Adhoc);
                            if (doc.Saved == false)
                                doc.Save();
                        }
                        else
                            UpdateVisuals(false);
                    }
                }
                catch (Exception)
                {
                    // do nothing, just normalize execution path
                }
                // The flag is cleared after the try/catch, so an exception during restoration
                // cannot leave later saves ignored.
                mOnProcessingAfterSaveAsEvent = false;
            }
        }

        /// <summary>
        /// Writes one parcel file into mRequestsDirectory. The fields, separated by \0, are "xls",
        /// "FCE", the full name, the initial label, the new label, the description, "1" or "0" for
        /// blocked, and the built-in properties. The text is UTF-16 and is preceded by a 4-byte
        /// length that counts itself plus the payload. For example, a 100-byte payload gets the
        /// length 104.
        /// </summary>
        void SendUserClassificationEvent(Excel.Workbook doc,
                                        string initialLabelName, string initialLabelValue,
                                        string newLabelName, string newLabelValue,
                                        string UserDescription, bool blockedByUser)
        {
            string tmpfilename = string.Empty;
            try
            {
                string delimiter = "\0";
                string message = "xls" + delimiter;
                message += "FCE" + delimiter;
                message += doc.FullName + delimiter;
                // A label is written as name:value only when its value is non-empty. Otherwise the
                // field stays empty, and the delimiter keeps the later fields in their positions.
                if (initialLabelValue.Length > 0)
                    message += initialLabelName + ":" + initialLabelValue;
                message += delimiter;
                if (newLabelValue.Length > 0)
                    message += newLabelName + ":" + newLabelValue;
                message += delimiter;
                message += UserDescription + delimiter;
                message += (blockedByUser == true ? "1" : "0") + delimiter;
                message += GetBuiltinDocumentProperties(doc);

                // The name is the parcel prefix followed by the current tick count. File.Create
                // overwrites any file that already has that name.
                tmpfilename = Path.Combine(mRequestsDirectory, mParcelNamePrefix + DateTime.Now.Ticks.ToString());
                using (FileStream stream = File.Create(tmpfilename))
                {
                    byte[] bytes = Encoding.Unicode.GetBytes(message);
                    // sizeof(UInt32) plus the length is an int, so GetBytes yields 4 bytes in the
                    // machine's byte order.
                    byte[] comlen = BitConverter.GetBytes(sizeof(UInt32) + bytes.Length);
                    stream.Write(comlen, 0, comlen.Length);
                    stream.Write(bytes, 0, bytes.Length);
                }

                WriteLog(LogLevel.DEBUG, "SendClassificationEvent: event sent '" + message + "'");
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "SendClassificationEvent: " + e.Message);
                // The parcel file is deleted only when writing it failed, so a complete parcel
                // stays for the companion to pick up.
                try { File.Delete(tmpfilename); } catch { }
            }
        }


        /// <summary>
        /// Returns true only when the attribute equals the first configured menu item. An empty
        /// menu list gives false.
        /// </summary>
        private bool IsTopAttribute(string attribute)
        {
            lock (mSettingsLock)
            {
                if (mMenuItems.Count > 0)
                {
                    if (attribute == mMenuItems[0])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Shows a Save As dialog for an untitled workbook and otherwise saves in place with alerts
        /// off. Returns true only after a save attempt, including a Save that throws. It returns
        /// false when the dialog is cancelled or SaveAs fails.
        /// </summary>
        private bool SaveFile(Excel.Workbook doc)
        {
            bool saved = false;
            try
            {
                // Untitled new xlsx has no extension. We need to display "Save As"!
                if (Path.GetExtension(doc.FullName).Length == 0)
                {
                    string filename = null;
                    try
                    {
                        Excel.XlFileFormat format = doc.FileFormat;
                        // GetSaveAsFilename returns False, not a string, when the user cancels, so
                        // the as string cast gives null and nothing is saved.
                        filename = ExcelApp.GetSaveAsFilename(doc.FullName,
                            "Excel Workbook (*.xlsx), *xlsx, Excel Workbook Macro-Enabled (*.xlsm), *xlsm, Excel 97- Excel 2003 (*.xls), *xls",
                            Type.Missing, Type.Missing, Type.Missing) as string;
                    }
                    catch (Exception e)
                    {
                        WriteLog(LogLevel.EXCEPTION, "SaveFile-1: " + e.Message);
                    }
                    if (filename != null)
                    {
                        try
                        {
                            // .xlsx and .xlsm get their Open XML formats. Any other extension,
                            // including .xls, is saved in the Excel 97-2003 format.
                            string extension = Path.GetExtension(filename).ToLower();
                            if (extension == ".xlsx")
                            {
                                doc.SaveAs(filename,
                                    Excel.XlFileFormat.xlOpenXMLWorkbook,
                                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Excel.XlSaveAsAccessMode.xlNoChange,
                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                            }
                            else if (extension == ".xlsm")
                            {
                                doc.SaveAs(filename,
                                    Excel.XlFileFormat.xlOpenXMLWorkbookMacroEnabled,
                                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Excel.XlSaveAsAccessMode.xlNoChange,
                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                            }
                            else
                            {
                                doc.SaveAs(filename,
                                    Excel.XlFileFormat.xlExcel8,
                                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Excel.XlSaveAsAccessMode.xlNoChange,
                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                            }
                            saved = true;
                        }
                        catch (Exception e)
                        {
                            WriteLog(LogLevel.EXCEPTION, "SaveFile-2: " + e.Message);
                        }
                    }
                }
                else
                {
                    bool save_display_alerts = ExcelApp.DisplayAlerts;
                    try
                    {
                        // Alerts are suppressed so that Save does not prompt. The previous
                        // DisplayAlerts value is restored in finally, also if Save throws.
                        ExcelApp.DisplayAlerts = false;
                        doc.Save();
                        saved = true;
                    }
                    catch (Exception)
                    {
                        saved = true;   // XLTM cannot handle 3 parts.
                    }
                    finally
                    {
                        ExcelApp.DisplayAlerts = save_display_alerts;
                    }
                }

            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "SaveFile: " + e.Message);
            }

            return saved;
        }
    }
}

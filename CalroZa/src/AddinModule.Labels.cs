using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using AddinExpress.MSO;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace CalroZa
{
    /// <summary>
    ///   Writing and removing the label in a presentation (custom XML part, custom properties,
    ///   Keywords, slide stamps), the registry of labelled presentations, and the helpers the
    ///   Excel add-in (008) has in Excel form: save tracking, menus, popups, JSON, language, the
    ///   native dialog helper and the foreground window.
    /// </summary>
    public partial class AddinModule : ADXAddinModule
    {
        #region Label storage
        /// <summary>
        /// Labels the presentation with value: the settings XML (GetNewSettings) replaces the
        /// label's custom XML part, then the custom properties, the Keywords portion and, unless
        /// limited, the header, footer and watermark on the slides are brought in line with it.
        /// </summary>
        internal void SaveAttributeXml(PowerPoint.Presentation doc, string value, Originator origin, bool limited)
        {
            string settingsXml;
            Settings settingsNew = GetNewSettings(value, out settingsXml, origin, limited);
            // Stays a default Settings when no previous label part is found, and the later steps
            // then receive its defaults.
            Settings settingsPrev = new Settings();

            CustomXMLParts xmlParts = null;
            CustomXMLPart oldPart = null;
            CustomXMLPart newPart = null;
            IntPtr docPtr = IntPtr.Zero;
            try
            {
                // Reading the label first registers a presentation whose part was never looked at.
                string oldPropName = string.Empty;
                GetAttributeXml(doc, ref oldPropName);

                xmlParts = doc.CustomXMLParts;
                // GetIUnknownForObject adds a reference, which the finally block releases.
                // IUnknown pointers are compared because COM identity makes them equal for the
                // same presentation, even across different wrappers.
                docPtr = Marshal.GetIUnknownForObject(doc);
                ClassifiedDocumentInfo info = null;
                // The lock covers only the list lookup. The COM calls run outside it.
                lock (mClassifiedDocsLock)
                {
                    foreach (ClassifiedDocumentInfo cdi in mClassifiedDocs)
                    {
                        if (cdi.docPtr == docPtr)
                        {
                            info = cdi;
                            break;
                        }
                    }
                }

                if (info != null)
                {
                    oldPart = xmlParts.SelectByID(info.xmlPartId);
                    if (oldPart != null)
                    {
                        // The previous settings are read before the part is deleted. They supply
                        // the old custom property name and Keywords portion that the later steps
                        // replace.
                        settingsPrev = SettingsFromXML(oldPart.XML);
                        // The part is replaced on purpose, so the guard that re-adds a deleted
                        // label part stays out of it.
                        info.xmlParts.PartBeforeDelete -= XMLPartBeforeDelete;
                        oldPart.Delete();
                        info.xmlParts.PartBeforeDelete += XMLPartBeforeDelete;
                    }
                }

                // The new part is added only after the old one is gone, so the presentation never
                // holds two label parts. A failure after Delete is only logged, and the earlier
                // steps are not undone.
                newPart = xmlParts.Add(settingsXml);
                if (info != null)
                {
                    lock (mClassifiedDocsLock)
                    {
                        // The Id is written under the same lock that the lookups use.
                        info.xmlPartId = newPart.Id;
                    }
                }
                else
                {
                    // A presentation that was not recorded before is recorded now. The part just
                    // added is the last one with the label root, so its Id is the one stored.
                    RegisterInClassifiedDocs(doc);
                }

                // The old property name is passed so a property stored under the previous name can
                // be dealt with along with the new one.
                SetCustomProperties(doc, settingsPrev.customPropName, settingsNew);
                SetToKeywords(doc, settingsPrev, settingsNew);
                // Limited mode changes only the metadata and leaves the slides untouched.
                if (!limited)
                {
                    Classify(doc, settingsNew);
                }
                WriteLog(LogLevel.DEBUG, "SaveAttributeXml: " + settingsXml);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SaveAttributeXml: " + ex.Message);
            }
            finally
            {
                if (newPart != null) Marshal.ReleaseComObject(newPart);
                if (oldPart != null) Marshal.ReleaseComObject(oldPart);
                if (xmlParts != null) Marshal.ReleaseComObject(xmlParts);
                if (docPtr != IntPtr.Zero) Marshal.Release(docPtr);
            }
        }

        /// <summary>
        /// Removes the label: its custom XML part, custom properties and Keywords portion, and,
        /// unless limited, the stamps on the slides.
        /// </summary>
        internal void DeleteAttributeXml(PowerPoint.Presentation doc, bool limited)
        {
            Settings settingsPrev = new Settings();
            CustomXMLParts xmlParts = null;
            CustomXMLPart oldPart = null;
            IntPtr docPtr = IntPtr.Zero;
            try
            {
                string oldPropName = string.Empty;
                GetAttributeXml(doc, ref oldPropName);

                xmlParts = doc.CustomXMLParts;
                docPtr = Marshal.GetIUnknownForObject(doc);
                ClassifiedDocumentInfo info = null;
                lock (mClassifiedDocsLock)
                {
                    foreach (ClassifiedDocumentInfo cdi in mClassifiedDocs)
                    {
                        if (cdi.docPtr == docPtr)
                        {
                            info = cdi;
                            break;
                        }
                    }
                }

                if (info != null)
                {
                    oldPart = xmlParts.SelectByID(info.xmlPartId);
                    if (oldPart != null)
                    {
                        settingsPrev = SettingsFromXML(oldPart.XML);
                        // The guard is not re-attached, because the entry is dropped just after
                        // and the guard goes with it.
                        info.xmlParts.PartBeforeDelete -= XMLPartBeforeDelete;
                        oldPart.Delete();
                    }
                    // The entry is dropped even when its part was already gone.
                    UnregisterFromClassifiedDocs(doc);
                }

                // When no label part was found, settingsPrev is a fresh Settings, so these calls
                // receive its defaults.
                DeleteCustomProperties(doc, settingsPrev.customPropName);
                DeleteFromKeywords(doc, settingsPrev);
                if (!limited)
                {
                    Unclassify(doc);
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "DeleteAttributeXml: " + ex.Message);
            }
            finally
            {
                if (oldPart != null) Marshal.ReleaseComObject(oldPart);
                if (xmlParts != null) Marshal.ReleaseComObject(xmlParts);
                if (docPtr != IntPtr.Zero) Marshal.Release(docPtr);
            }
        }

        /// <summary>
        /// Records the presentation's label part, the last part that is not built in and whose root
        /// is the label element (the one GetAttributeXml reads), and guards it against deletion
        /// (XMLPartBeforeDelete). The entry keeps its own reference to the presentation's IUnknown.
        /// A presentation without such a part is not recorded; one already recorded gets the part's
        /// current Id.
        /// </summary>
        private void RegisterInClassifiedDocs(PowerPoint.Presentation doc)
        {
            if (doc == null)
                return;
            CustomXMLParts xmlParts = null;
            CustomXMLPart xmlPart = null;
            IntPtr docPtr = IntPtr.Zero;
            try
            {
                xmlParts = doc.CustomXMLParts;
                string partId = null;
                // Counting down and stopping at the first match picks the last qualifying part,
                // the same one GetAttributeXml reads.
                for (int i = xmlParts.Count; i > 0 && partId == null; i--) // xmlParts is 1-based
                {
                    xmlPart = xmlParts[i];
                    if (!xmlPart.BuiltIn && xmlPart.SelectSingleNode("/" + mAttributeInternal) != null)
                        partId = xmlPart.Id;
                    // Each part is released inside the loop, so at most one part wrapper is held
                    // at a time.
                    Marshal.ReleaseComObject(xmlPart);
                    xmlPart = null;
                }
                // With no label part, the collection is released in finally and nothing is
                // recorded.
                if (partId == null)
                    return;

                docPtr = Marshal.GetIUnknownForObject(doc);
                lock (mClassifiedDocsLock)
                {
                    foreach (ClassifiedDocumentInfo cdi in mClassifiedDocs)
                    {
                        if (cdi.docPtr == docPtr)
                        {
                            // If the presentation is already recorded, only the part Id changes.
                            // The early return leaves docPtr and xmlParts set, so finally releases
                            // these new references and the entry keeps the ones it took when it
                            // was first added.
                            cdi.xmlPartId = partId;
                            return;
                        }
                    }
                    ClassifiedDocumentInfo info = new ClassifiedDocumentInfo();
                    info.docPtr = docPtr;
                    info.xmlParts = xmlParts;
                    info.xmlPartId = partId;
                    info.xmlParts.PartBeforeDelete += XMLPartBeforeDelete;
                    mClassifiedDocs.Add(info);
                    // The entry owns the pointer and the collection from here on.
                    docPtr = IntPtr.Zero;
                    xmlParts = null;
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "RegisterInClassifiedDocs: " + ex.Message);
            }
            finally
            {
                if (xmlPart != null) Marshal.ReleaseComObject(xmlPart);
                if (xmlParts != null) Marshal.ReleaseComObject(xmlParts);
                if (docPtr != IntPtr.Zero) Marshal.Release(docPtr);
            }
        }

        /// <summary>Drops the presentation's entry: the deletion guard, the reference and the entry.</summary>
        private void UnregisterFromClassifiedDocs(PowerPoint.Presentation doc)
        {
            IntPtr docPtr = IntPtr.Zero;
            try
            {
                docPtr = Marshal.GetIUnknownForObject(doc);
                lock (mClassifiedDocsLock)
                {
                    for (int i = 0; i < mClassifiedDocs.Count; i++)
                    {
                        if (mClassifiedDocs[i].docPtr == docPtr)
                        {
                            ClassifiedDocumentInfo info = mClassifiedDocs[i];
                            if (info.xmlParts != null)
                            {
                                info.xmlParts.PartBeforeDelete -= XMLPartBeforeDelete;
                                Marshal.ReleaseComObject(info.xmlParts);
                            }
                            // This releases the entry's own reference. The one taken for the
                            // lookup is released in finally.
                            Marshal.Release(info.docPtr);
                            mClassifiedDocs.RemoveAt(i);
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
                if (docPtr != IntPtr.Zero) Marshal.Release(docPtr);
            }
        }
        #endregion

        #region Save tracking
        /// <summary>True when a save of this presentation was seen (PresentationBeforeSave keeps it in mSavedDocs).</summary>
        private bool AttemptedToSave(PowerPoint.Presentation doc)
        {
            bool saved = false;
            // The pointer is only compared, so its reference is released right after the lookup.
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

        /// <summary>Removes the presentation from mSavedDocs and releases the reference kept there.</summary>
        void RemoveDocumentFromList(PowerPoint.Presentation doc)
        {
            IntPtr p = Marshal.GetIUnknownForObject(doc);
            lock (mSavedDocsLock)
            {
                foreach (IntPtr pp in mSavedDocs)
                {
                    if (pp == p)
                    {
                        // The list's own reference is released here, apart from p, which is
                        // released after the lock. Remove is followed at once by break, so the
                        // enumerator is never advanced over the changed list.
                        Marshal.Release(pp);
                        mSavedDocs.Remove(pp);
                        break;
                    }
                }
            }
            Marshal.Release(p);
        }

        /// <summary>
        /// Saves the presentation through PowerPoint (a new one gets PowerPoint's Save As); true
        /// when it is saved afterwards.
        /// </summary>
        private bool SaveFile(PowerPoint.Presentation doc)
        {
            bool saved = false;
            try
            {
                doc.Save();
                // Saved is read after Save. The result is false when Save throws or changes are
                // still unsaved.
                saved = doc.Saved == MsoTriState.msoTrue;
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "SaveFile: " + e.Message);
            }

            return saved;
        }

        /// <summary>
        /// Any failure reading Signatures is logged and treated as zero signatures.
        /// </summary>
        private bool IsSigned(PowerPoint.Presentation doc)
        {
            SignatureSet signatureSet = null;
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

            return numberOfSignatures > 0;
        }
        #endregion

        #region Menus, popups, JSON, language
        /// <summary>
        /// Returns true only when the attribute equals the first menu item.
        /// </summary>
        private bool IsTopAttribute(string attribute)
        {
            lock (mSettingsLock)
            {
                if (mMenuItems.Count > 0)
                {
                    // This is an ordinal, case-sensitive comparison. An empty menu always gives
                    // false.
                    if (attribute == mMenuItems[0])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Shows the native label list ("A\0B\0\0"); the index refers to the snapshot taken, and a
        /// negative one means no selection.
        /// </summary>
        private int ShowClassificationMenu(out string selection)
        {
            selection = string.Empty;

            List<string> listedSelections = new List<string>();
            string patterns = string.Empty;
            int index;
            lock (mSettingsLock)
            {
                // The items are copied under the lock, so the returned index maps to this snapshot
                // even if mMenuItems changes later. For example, "A" and "B" give "A\0B\0\0", and
                // an empty menu gives "\0".
                foreach (string value in mMenuItems)
                {
                    listedSelections.Add(value);
                    patterns += value + "\0";
                }
                patterns += "\0";
            }
            index = SelectFileClassification(patterns);
            // Any index outside the snapshot is reported as -1 with an empty selection.
            if (index >= 0 && index < listedSelections.Count)
                selection = listedSelections[index];
            else
                index = -1;
            return index;
        }

        private void ShowMislabeledPopup(string docName, string mislabelReason)
        {
            // Placeholder and replacement pairs are NUL-separated. For example, "a.pptx" and "r"
            // give "%FILE%\0a.pptx\0%MISLABEL_REASON%\0r\0".
            string patterns = "%FILE%\0" + docName + "\0%MISLABEL_REASON%\0" + mislabelReason + "\0";

            MislabeledMessageBox(patterns);
        }

        /// <summary>
        /// Builds the watermark JSON by hand, as the Excel add-in does. Backslashes and double quotes
        /// are escaped in label text, dependent label text, timestamp, file name and labels.
        /// </summary>
        private string CreateJSONContent(string fullFileName, string labelTextToShow, string dependentLabelTextToShow, List<string> labels, string timestamp, string mislabelReason = "", string windowTitle = "", bool block = false)
        {
            string stringToEmbed = "{\"title\":\"" + windowTitle + "\"";
            // A blocked result carries only the title, for example {"title":"T","block":true}.
            if (block == true)
            {
                stringToEmbed = stringToEmbed + ",\"block\":true";
            }
            else
            {
                // Empty fields are left out of the object rather than written as "".
                if (labelTextToShow.Length > 0)
                {
                    // Backslashes are doubled before quotes are escaped, so the backslashes added
                    // for quotes are not doubled again. For example, a"b becomes a\"b. In the
                    // opposite order it would become a\\"b and end the JSON string early.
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

                if (labels.Count > 0)
                {
                    // The mislabel reason is written only when there is at least one label.
                    if (mislabelReason.Length > 0)
                    {
                        stringToEmbed = stringToEmbed + ",\"mislabelReason\":\"" + mislabelReason + "\"";
                    }
                    stringToEmbed = stringToEmbed + ",\"labels\":[";
                    for (int x = 0; x < labels.Count; x++)
                    {
                        // A comma goes before every element but the first. For example, x and y
                        // give ["x","y"].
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

        private void DefineLanguage()
        {
            int msoUI = 0;

            LanguageSettings langsettings = null;
            try
            {
                langsettings = PowerPointApp.LanguageSettings;
                if (langsettings != null)
                {
                    msoUI = langsettings.get_LanguageID(MsoAppLanguageID.msoLanguageIDUI);
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "DefineLanguage: " + e.Message);
            }
            finally
            {
                if (langsettings != null)
                    Marshal.ReleaseComObject(langsettings);
            }

            // msoUI stays 0 when the UI language cannot be read, and SetLang then receives 0.
            mLangStrings.SetLang(msoUI);
        }

        /// <summary>The title of the window in the foreground, or an empty string.</summary>
        private string GetActiveWindowTitle()
        {
            IntPtr handle = GetForegroundWindow();
            if (handle == IntPtr.Zero)
                return string.Empty;
            int length = GetWindowTextLength(handle);
            // One extra character is reserved for the terminating NUL, which GetWindowText counts
            // in its buffer size.
            StringBuilder text = new StringBuilder(length + 1);
            // A return of 0 covers both an empty title and a failure, and both give an empty
            // string.
            if (GetWindowText(handle, text, text.Capacity) > 0)
                return text.ToString();
            return string.Empty;
        }
        #endregion

        #region Native dialog helper
        /// <summary>
        /// These wrappers pick the native 64-bit or 32-bit entry point to match the bitness of the
        /// host process.
        /// </summary>
        public static int SelectFileClassification(string list)
        {
            // IntPtr.Size is 8 only in a 64-bit process.
            return IntPtr.Size == 8 ? SelectFileClassification64(list) : SelectFileClassification32(list);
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
            return IntPtr.Size == 8 ? GetOverrideClassifyJustification64(patterns, out userDescription) : GetOverrideClassifyJustification32(patterns, out userDescription);
        }

        public static void FileClassificationBlockedMessageBox(string patterns)
        {
            if (IntPtr.Size == 8)
                FileClassificationBlockedMessageBox64(patterns);
            else
                FileClassificationBlockedMessageBox32(patterns);
        }

        /// <summary>
        /// No EntryPoint is set, so each declaration binds to an export with its own method name in
        /// the library.
        /// </summary>
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern int SelectFileClassification64(string list);
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern int SelectFileClassification32(string list);

        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern void MislabeledMessageBox64(string patterns);
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern void MislabeledMessageBox32(string patterns);

        /// <summary>
        /// By default the bool is marshalled as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern bool GetOverrideClassifyJustification64(string patterns, out string userDescription);
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern bool GetOverrideClassifyJustification32(string patterns, out string userDescription);

        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern void FileClassificationBlockedMessageBox64(string patterns);
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern void FileClassificationBlockedMessageBox32(string patterns);

        /// <summary>
        /// The marshaller frees a returned string with CoTaskMemFree, so the native side has to
        /// allocate it with the COM task allocator.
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
        #endregion
    }
}

/*
 * Word add-in event handlers that put a classification label on a document when it is closed,
 * saved or sent, plus two helpers for string custom document properties. Each handler reads the
 * current label with GetAttributeXmlEx. Depending on the classification status, it then makes the
 * user pick a label through ShowClassificationMenu, lets InspectDocument propose a replacement or
 * removal, writes the result with Classify and refreshes with UpdateVisuals. The flags mOnClosing
 * and mOnSaving mark when the add-in's own edits and saves are running, so the before-save handler
 * does not label the same document twice. Track changes and the final mark are switched off while
 * labels are written and restored in finally blocks. COM objects that the code obtains itself are
 * released after use.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using AddinExpress.MSO;
using Microsoft.Office.Core;


namespace LorreRex {
    public partial class AddinModule : ADXAddinModule {

        #region Add-in Express automatic code

        /// <summary>
        /// Runs when Word is about to close a document. For ELVEDOR integration with a forcing or
        /// inspecting status, it makes sure a modified document is saved with a label and shows its
        /// own save prompt in place of Word's. Setting e.Cancel keeps the document open. On every
        /// path, the finally block restores track changes and the final mark, forgets the document
        /// when the close goes ahead, and reports a label the user chose when event reporting is
        /// on.
        /// </summary>
        private void adxWordAppEvents1_DocumentBeforeClose(
			object sender, 
			AddinExpress.MSO.ADXHostBeforeActionEventArgs e) {
            WriteLog(LogLevel.DEBUG, "DocumentBeforeClose");
            // HostObject may not be a Word Document; in that case the handler does nothing.
            Document doc = e.HostObject as Document;
            if (doc == null)
                return;
            INTEGRATION_TYPE integration;
            CLASSIFICATION_STATUS csStatus;
            // The integration type and status are copied under mSettingsLock, so the whole handler
            // works with one consistent pair even if settings change while its dialogs are open.
            lock (mSettingsLock) {
                 integration = mIntegration;
                csStatus = mClassificationStatus;
            }
            // These flags are set along the way and read in the finally block. trackRevOn turns
            // change tracking back on, finalOff marks the document final again, and saveHiddenOn
            // sends the user classification event.
            bool trackRevOn = false;
            bool finalOff = false;
            bool saveHiddenOn = false;
            string oldAttr = string.Empty;
            string newAttr = string.Empty;

            try {
                // Only ELVEDOR integration with a status other than OFF and ADHOC_ONLY does any
                // work on close.
                if (csStatus == CLASSIFICATION_STATUS.OFF || integration != INTEGRATION_TYPE.ELVEDOR || (csStatus == CLASSIFICATION_STATUS.ADHOC_ONLY)) {
                    return;
                }
                // An unchanged document in an unsupported format needs neither a prompt nor a
                // label.
                if (doc.Saved && !IsSupportedFormat(doc)) {
                    return;
                }
                string fullDocName = doc.FullName;
                string ext = Path.GetExtension(fullDocName);
                // An empty extension with no unsaved changes leaves nothing to save or label.
                if (ext == string.Empty && doc.Saved) {
                    return;
                }

                // Protected documents are left alone, because every labeling step below edits the
                // document.
                if (doc.ProtectionType != WdProtectionType.wdNoProtection) {
                    return;
                }

                // Tracking is turned off so the label edits are not recorded as revisions. The
                // finally block turns it back on.
                if (doc.TrackRevisions) {
                    doc.TrackRevisions = false;
                    trackRevOn = true;
                }
                // While this flag is set, DocumentBeforeSave returns right after its watermark
                // check, so the saves issued below do not run the labeling a second time.
                mOnClosing = true;
                bool haveExistingClassification = false;
                Originator originator = Originator.Adhoc;
                bool bAgent;
                string label;
                string tier;
                string guid;
                // newAttr holds the current label, and an empty string means the document has
                // none. bAgent marks a label that was written by inspection.
                GetAttributeXmlEx(doc, out oldAttr, out newAttr, out bAgent, out label, out tier, out guid);

                // With on-save inspection enabled, an unchanged document that already carries a
                // label needs nothing more on close.
                if (doc.Saved && mOnSaveInspectionEnabled) {
                    if (newAttr.Length > 0) {
                        return;
                    }
                }

                if (newAttr.Length > 0) {
                    haveExistingClassification = true;
                    if (bAgent) {
                        originator = Originator.Agent;
                    }
                }
                // Runs before any prompt built from mLangStrings below.
                DefineLanguage();

                // FORCEUSER: a document saved on close must carry a label, and without an existing
                // one the user picks it. No inspection runs in this branch.
                if (csStatus == CLASSIFICATION_STATUS.FORCEUSER) {
                    // For a modified document the handler asks about saving itself, with the same
                    // Yes, No and Cancel choices as Word's own prompt.
                    if (!doc.Saved) {
                        if (!IsSupportedFormat(doc)) {
                            return;
                        }
                        DialogResult dr =
                            MessageBox.Show(mLangStrings.GetSavePrompt() + fullDocName + "?", "Microsoft Word", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1);
                        // Cancel keeps the document open.
                        if (dr == DialogResult.Cancel) {
                            e.Cancel = true;
                            return;
                        }
                        // No discards the changes. Marking the document as saved lets Word close
                        // it without asking again.
                        if (dr == DialogResult.No) {
                            doc.Saved = true;
                            return;
                        }
                        // Yes on an unlabeled document requires a choice from the menu. A negative
                        // return means the user backed out, and that also cancels the close.
                        if (!haveExistingClassification) {
                            if (ShowClassificationMenu(out newAttr) < 0) {
                                e.Cancel = true;
                                return;
                            }
                            originator = Originator.ForcedUser;
                            Classify(doc, newAttr, originator);
                            // saveHiddenOn makes the finally block report this user choice as a
                            // classification event.
                            saveHiddenOn = true;
                            UpdateVisuals();
                        }
                        else {
                            // An already labeled document only has its watermark names checked
                            // against its settings, and only when those settings are not limited.
                            SettingsCurrent cfg = GetSettingsXml(doc);
                            if (!cfg.limited) {
                                CheckWatermarkNames(doc, cfg);
                            }
                        }
                        // The format is captured before saving. If the save ends in a different
                        // format, the label is written again for the new format, and the document
                        // is saved once more if that left it modified.
                        int saveType = doc.SaveFormat;
                        try {
                            doc.Save();
                        }
                        catch (Exception ex) {
                            WriteLog(LogLevel.EXCEPTION, "DocumentBeforeClose(Save1): " + ex.Message);
                            e.Cancel = true;
                        }
                        if (!e.Cancel) {
                            if (doc.SaveFormat != saveType) {
                                if (IsSupportedFormat(doc)) {
                                    Classify(doc, newAttr, Originator.ForcedUser);
                                    if (!doc.Saved) {
                                        doc.Save();
                                    }
                                }
                            }
                        }
                    }
                    else if (AttemptedToSave(doc)) {
                        // An unchanged document reaches this branch only when AttemptedToSave
                        // returns true. An unlabeled one is then labeled by the user and saved.
                        if (!haveExistingClassification) {
                            if (ShowClassificationMenu(out newAttr) < 0) {
                                e.Cancel = true;
                                return;
                            }
                            // UnmarkAsFinal's result is kept in finalOff. When it is true, the
                            // save below is skipped and the finally block marks the document final
                            // again with Word's alerts switched off.
                            finalOff = UnmarkAsFinal(doc);
                            originator = Originator.ForcedUser;
                            Classify(doc, newAttr, originator);
                            saveHiddenOn = true;
                            UpdateVisuals();
                            if (!finalOff) {
                                doc.Save();
                            }
                        }
                        else if (!IsSigned(doc)) {
                            // A labeled, unsigned document is saved only when CheckWatermarkNames
                            // returns true and the document is not marked final.
                            SettingsCurrent cfg = GetSettingsXml(doc);
                            if (!cfg.limited) {
                                if (CheckWatermarkNames(doc, cfg)) {
                                    if (!Final(doc)) {
                                        doc.Save();                                        
                                    }
                                }
                            }
                        }
                    }
                }
                else if (csStatus == CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT)
                {
                    // FORCEUSER_AND_AGENT uses the same prompt and user choice as FORCEUSER. After
                    // that, an inspection may replace or remove the label before the save.
                    if (!doc.Saved) {
                        if (!IsSupportedFormat(doc)) {
                            return;
                        }
                        DialogResult dr =
                            MessageBox.Show(mLangStrings.GetSavePrompt() + fullDocName + "?", "Microsoft Word", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1);
                        if (dr == DialogResult.Cancel) {
                            e.Cancel = true;
                            return;
                        }
                        if (dr == DialogResult.No) {
                            doc.Saved = true;
                            return;
                        }
                        if (!haveExistingClassification) {
                            if (ShowClassificationMenu(out newAttr) < 0) {
                                e.Cancel = true;
                                return;
                            }
                            originator = Originator.ForcedUser;
                            Classify(doc, newAttr, originator);
                            saveHiddenOn = true;
                            UpdateVisuals();
                        }
                        else {
                            SettingsCurrent cfg = GetSettingsXml(doc);
                            if (!cfg.limited) {
                                CheckWatermarkNames(doc, cfg);
                            }
                        }
                        // Inspection runs when the label came from inspection, or when
                        // IsTopAttribute rejects it. InspectDocument returns an empty string when
                        // it proposes no change.
                        if ((originator == Originator.Agent) || !IsTopAttribute(newAttr)) {
                            string newTopAttr = InspectDocument(doc, newAttr, originator);
                            if (newTopAttr != string.Empty) {
                                newAttr = newTopAttr;
                                originator = Originator.Agent;
                                // A label written by inspection is not a user choice, so no user
                                // event is reported for it.
                                saveHiddenOn = false;
                                // The marker value asks for the label to be removed. The attribute
                                // XML is deleted and the visible marks removed unless settings are
                                // limited. The user must then choose a new label, and cancelling
                                // that menu again cancels the close.
                                if (newAttr == "__@REMOVE@__") {
                                    SettingsCurrent scfg = DeleteAttributeXml(doc);
                                    if (!scfg.limited) { 
                                        UnclassifyDocument(doc, scfg);
                                    }
                                    newAttr = string.Empty;
                                    UpdateVisuals();
                                    if (ShowClassificationMenu(out newAttr) < 0) {
                                        e.Cancel = true;
                                        return;
                                    }
                                    originator = Originator.ForcedUser;
                                    Classify(doc, newAttr, originator);
                                    saveHiddenOn = true;
                                }
                                else {
                                    Classify(doc, newAttr, originator);
                                }
                            }
                        }
                        // This is the same format check as in the FORCEUSER branch, except the
                        // rewritten label keeps the current originator.
                        int iIntermediateSaveType = doc.SaveFormat;
                        try {
                            doc.Save();
                        }
                        catch (Exception saveEx) {
                            WriteLog(LogLevel.EXCEPTION, "DocumentBeforeClose(Save4): " + saveEx.Message);
                            e.Cancel = true;
                        }
                        if (!e.Cancel) {
                            if (IsSupportedFormat(doc)) {
                                if (doc.SaveFormat != iIntermediateSaveType) {
                                    Classify(doc, newAttr, originator);
                                    if (!doc.Saved) {
                                        doc.Save();
                                    }
                                }
                            }
                            else {
                                // After a save into an unsupported format, no user event is
                                // reported.
                                saveHiddenOn = false;
                            }
                        }
                    }
                    else if (AttemptedToSave(doc)) {
                        // An unchanged document flagged by AttemptedToSave: if unlabeled, the user
                        // picks a label, and inspection may then override that choice.
                        if (!haveExistingClassification) {
                            if (ShowClassificationMenu(out newAttr) < 0) {
                                e.Cancel = true;
                                return;
                            }
                            originator = Originator.ForcedUser;
                            finalOff = UnmarkAsFinal(doc);
                            Classify(doc, newAttr, originator);
                            saveHiddenOn = true;
                            UpdateVisuals();
                            // Trace: the user picks a label that IsTopAttribute rejects. If
                            // InspectDocument returns another label, that one is written with
                            // originator Agent and saveHiddenOn goes back to false, so no user
                            // event is sent.
                            if (!IsTopAttribute(newAttr)) {
                                string newTopAttr = InspectDocument(doc, newAttr, Originator.ForcedUser);
                                if (newTopAttr != string.Empty) {
                                    newAttr = newTopAttr;
                                    originator = Originator.Agent;
                                    Classify(doc, newAttr, originator);
                                    saveHiddenOn = false;
                                    UpdateVisuals();
                                }
                            }
                            if (!finalOff) {
                                doc.Save();
                            }
                        }
                        else {
                            // For a document that is already labeled, the watermark check and
                            // possible save come first. Inspection may still replace the label
                            // afterwards.
                            if (!IsSigned(doc)) {
                                SettingsCurrent cfg = GetSettingsXml(doc);
                                if (!cfg.limited) {
                                    if (CheckWatermarkNames(doc, cfg)) {
                                        if (!Final(doc)) {
                                            doc.Save();
                                        }
                                    }
                                }
                            }                            
                            if ((originator == Originator.Agent) || !IsTopAttribute(newAttr)) {
                                string newTopAttr = InspectDocument(doc, newAttr, originator);
                                if (newTopAttr != string.Empty) {
                                    newAttr = newTopAttr;
                                    originator = Originator.Agent;
                                    // UnmarkAsFinal is called before the label is edited. When the
                                    // user cancels in the removal path, finalOff is cleared so the
                                    // finally block does not set Final again.
                                    finalOff = UnmarkAsFinal(doc);
                                    if (newAttr == "__@REMOVE@__") {
                                        SettingsCurrent scfg = DeleteAttributeXml(doc);
                                        if (!scfg.limited) { 
                                            UnclassifyDocument(doc, scfg);
                                        }
                                        newAttr = string.Empty;
                                        UpdateVisuals();
                                        if (ShowClassificationMenu(out newAttr) < 0) {
                                            e.Cancel = true;
                                            finalOff = false;
                                            return;
                                        }
                                        originator = Originator.ForcedUser;
                                        Classify(doc, newAttr, originator);
                                        saveHiddenOn = true;
                                    }
                                    else {
                                        Classify(doc, newAttr, originator);
                                    }
                                    // The save is skipped when UnmarkAsFinal returned true, as in
                                    // the other branches.
                                    if (!finalOff) {
                                        doc.Save();
                                    }
                                }
                            }
                        }
                    }
                }
                else {
                    // Remaining statuses have no forced user choice. A modified document is saved
                    // first, then inspected, and saved again when inspection changed its label.
                    if (!doc.Saved) {
                        if (!IsSupportedFormat(doc)) {
                            return;
                        }
                        DialogResult dr =
                            MessageBox.Show(mLangStrings.GetSavePrompt() + fullDocName + "?", "Microsoft Word", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1);
                        if (dr == DialogResult.Cancel) {
                            e.Cancel = true;
                            return;
                        }
                        if (dr == DialogResult.No) {
                            doc.Saved = true;
                            return;
                        }
                        // The format before the first save is compared with the format afterwards,
                        // to decide whether an existing label must be rewritten.
                        int iBeforeSaveType = doc.SaveFormat;
                        try {
                            doc.Save();
                        }
                        catch (Exception ex) {
                            WriteLog(LogLevel.EXCEPTION, "DocumentBeforeClose(Save7): " + ex.Message);
                            e.Cancel = true;
                        }
                        if (!e.Cancel) {
                            if (IsSupportedFormat(doc)) {
                                string newTopAttr = string.Empty;
                                // Here originator is Adhoc unless the existing label was written
                                // by inspection.
                                if ((originator == Originator.Agent) || !IsTopAttribute(newAttr)) {
                                    newTopAttr = InspectDocument(doc, newAttr, originator);
                                }
                                if (newTopAttr != string.Empty) {
                                    newAttr = newTopAttr;
                                    originator = Originator.Agent;
                                    // In this branch the removal marker only removes the label;
                                    // the user is not asked for a new one.
                                    if (newAttr == "__@REMOVE@__") {
                                        SettingsCurrent scfg = DeleteAttributeXml(doc);
                                        if (!scfg.limited) { 
                                            UnclassifyDocument(doc, scfg);
                                        }
                                        newAttr = string.Empty;
                                    }
                                    else {
                                        Classify(doc, newAttr, originator);
                                    }
                                    UpdateVisuals();
                                    doc.Save();
                                }
                                else {
                                    // When inspection proposes nothing, an existing label is
                                    // rewritten if the save changed the format. Otherwise the
                                    // document is saved again only when CheckWatermarkNames
                                    // returns true.
                                    if (haveExistingClassification) {
                                        if (doc.SaveFormat != iBeforeSaveType) {
                                            Classify(doc, newAttr, originator);
                                            doc.Save();
                                        }
                                        else {
                                            SettingsCurrent cfg = GetSettingsXml(doc);
                                            if (!cfg.limited) { 
                                                if (CheckWatermarkNames(doc, cfg)) {
                                                    doc.Save();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (AttemptedToSave(doc)) {
                        // Same inspection as the modified case above, but the final mark is lifted
                        // first and the save is skipped when UnmarkAsFinal returned true.
                        string newTopAttr = string.Empty;
                        if ((originator == Originator.Agent) || !IsTopAttribute(newAttr)) {
                            newTopAttr = InspectDocument(doc, newAttr, originator);
                        }
                        if (newTopAttr != string.Empty) {
                            newAttr = newTopAttr;
                            originator = Originator.Agent;
                            finalOff = UnmarkAsFinal(doc);
                            if (newAttr == "__@REMOVE@__") {
                                SettingsCurrent scfg = DeleteAttributeXml(doc);
                                if (!scfg.limited) { 
                                    UnclassifyDocument(doc, scfg);
                                }
                                newAttr = string.Empty;
                            }
                            else {
                                Classify(doc, newAttr, originator);
                            }
                            UpdateVisuals();
                            if (!finalOff) {
                                doc.Save();
                            }
                        }
                        else {
                            // Without a change from inspection, only a labeled, unsigned,
                            // non-final document whose watermark check returns true is saved.
                            if (haveExistingClassification) {
                                if (!IsSigned(doc)) {
                                    SettingsCurrent cfg = GetSettingsXml(doc);
                                    if (!cfg.limited) {
                                        if (CheckWatermarkNames(doc, cfg)) {
                                            if (!Final(doc)) {
                                                doc.Save();
                                            }
                                        }
                                    }
                                } 
                            }                        
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Any exception from the steps above is logged. The close then goes ahead unless
                // e.Cancel was already set.
                WriteLog(LogLevel.EXCEPTION, "DocumentBeforeClose: " + ex.Message);
            }
            finally {
                // The document is dropped from the add-in's lists only when the close really
                // happens. A cancelled close keeps it tracked.
                if (!e.Cancel) {
                    RemoveDocumentFromList(doc);
                    UnregisterFromClassifiedDocs(doc);
                }
                if (trackRevOn) {
                    doc.TrackRevisions = true;
                }
                if (finalOff) {                    
                    // Word's alerts are switched off while Final is set, then the previous alert
                    // level is restored.
                    WdAlertLevel oldVal = WordApp.DisplayAlerts;
                    WordApp.DisplayAlerts = WdAlertLevel.wdAlertsNone;
                    doc.Final = true;
                    WordApp.DisplayAlerts = oldVal;
                }
                // A classification event is sent only when event reporting is on and the last
                // label written came from the user's menu choice.
                if (mSettingsRaw.forceUser.eventReport) {
                    if (saveHiddenOn) 
                        SendUserClassificationEvent(doc, string.Empty, string.Empty, mSettingsRaw.customPropName, newAttr, string.Empty, false);
                }
                // Cleared here so that later saves run their full before-save handling again.
                mOnClosing = false;
            }
        }
        /// <summary>
        /// Checks the active document before it is sent or posted, and setting e.Cancel stops the
        /// send. Unlike the close handler, it never saves. It only labels and inspects a modified
        /// document and leaves the changes unsaved.
        /// </summary>
        private void ProcessBeforePostSend(AddinExpress.MSO.ADXCancelEventArgs e) {
            if (mPluginState == PLUGIN_STATUS.OFF) {
                return;
            }
            WriteLog(LogLevel.DEBUG, "ProcessBeforePostSend");
            Document doc = null;
            bool trackRevOn = false;
            bool forcedWritten = false;
            string oldAttr = string.Empty;
            string newAttr = string.Empty;

            // With NORDATO integration the check is handed to CheckNordatoFeatures, and only when one
            // of its enforcing options is set.
            if (mIntegration == INTEGRATION_TYPE.NORDATO) {
                if ((!mAllowOverrideClassification) || (mForceUserToJustify) || (mForceCorrectClassification)) {
                    try {
                        // The document comes from ActiveDocument rather than from the event
                        // arguments, so this handler owns the reference and releases it in
                        // finally.
                        doc = (Document)WordApp.ActiveDocument;
                        e.Cancel = CheckNordatoFeatures(doc);
                    }
                    catch (Exception ex) {
                        WriteLog(LogLevel.EXCEPTION, "ProcessBeforePostSend: " + ex.Message);
                    }
                    finally {
                        if (doc != null)
                            Marshal.ReleaseComObject(doc);
                    }
                }
                return;
            }
            // Any integration other than NORDATO and ELVEDOR leaves the send untouched.
            if (mIntegration != INTEGRATION_TYPE.ELVEDOR)
                return;

            try {
                doc = (Document)WordApp.ActiveDocument;
                CLASSIFICATION_STATUS csStatus = mClassificationStatus;
                // Nothing is checked when inspection is disabled, the status is OFF or ADHOC_ONLY,
                // the format is unsupported, or the document has no unsaved changes.
                if ((!mOnSaveInspectionEnabled) || (csStatus == CLASSIFICATION_STATUS.OFF) || 
                    (csStatus == CLASSIFICATION_STATUS.ADHOC_ONLY) || !IsSupportedFormat(doc) || doc.Saved) {
                    return;
                }

                if (doc.ProtectionType != WdProtectionType.wdNoProtection) {
                    WriteLog(LogLevel.DEBUG, "ProcessBeforePostSend: doc.ProtectionType=" + doc.ProtectionType.ToString());
                    return;
                }
                // The extra state for the log line is only computed when debug logging is enabled.
                if ((mLogLevel & LogLevel.DEBUG) != 0) {
                    WriteLog(LogLevel.DEBUG, "ProcessBeforePostSend: " + "Final=" + Final(doc).ToString() + ", Saved=" + doc.Saved.ToString() + ", Signed=" + IsSigned(doc).ToString());
                }
                // Tracking is off while labels are written and is restored in finally.
                if (doc.TrackRevisions) {
                    doc.TrackRevisions = false;
                    trackRevOn = true;
                }

                bool haveExistingClassification = false;
                Originator originator = Originator.Adhoc;
                bool bAgent;
                string label;
                string tier;
                string guid;
                GetAttributeXmlEx(doc, out oldAttr, out newAttr, out bAgent, out label, out tier, out guid);
                if (newAttr.Length > 0) {
                    haveExistingClassification = true;
                    if (bAgent) {
                        originator = Originator.Agent;
                    }
                }

                // FORCEUSER: only an unlabeled document needs a choice. Backing out of the menu
                // cancels the send.
                if (csStatus == CLASSIFICATION_STATUS.FORCEUSER) {
                    if (!haveExistingClassification) {
                        if (ShowClassificationMenu(out newAttr) < 0) {
                            e.Cancel = true;
                            return;
                        }
                        originator = Originator.ForcedUser;
                        Classify(doc, newAttr, originator);
                        forcedWritten = true;
                        UpdateVisuals();
                    }
                }
                else if (csStatus == CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT) {
                    // FORCEUSER_AND_AGENT: the user chooses first, then inspection may replace the
                    // label. forcedWritten is cleared when inspection's label is written, so no
                    // user event is sent for it.
                    if (!haveExistingClassification) {
                        if (ShowClassificationMenu(out newAttr) < 0) {
                            e.Cancel = true;
                            return;
                        }
                        originator = Originator.ForcedUser;
                        Classify(doc, newAttr, originator);
                        forcedWritten = true;
                        UpdateVisuals();
                    }
                    if (!e.Cancel) {
                        if ((originator == Originator.Agent) || !IsTopAttribute(newAttr)) {
                            string newTopAttr = InspectDocument(doc, newAttr, originator);
                            if (newTopAttr != string.Empty) {
                                newAttr = newTopAttr;
                                originator = Originator.Agent;
                                forcedWritten = false;
                                // On the removal marker, the label is removed and the user must
                                // pick again. Cancelling sets e.Cancel without a return and falls
                                // through to the finally block.
                                if (newAttr == "__@REMOVE@__") {
                                    SettingsCurrent scfg = DeleteAttributeXml(doc);
                                    if (!scfg.limited) { 
                                        UnclassifyDocument(doc, scfg);
                                    }
                                    newAttr = string.Empty;
                                    UpdateVisuals();
                                    if (ShowClassificationMenu(out newAttr) < 0) {
                                        e.Cancel = true;
                                    } else {
                                        originator = Originator.ForcedUser;
                                        Classify(doc, newAttr, originator);
                                        forcedWritten = true;
                                        UpdateVisuals();
                                    }
                                } else {
                                    Classify(doc, newAttr, originator);
                                    UpdateVisuals();
                                }
                            }
                        }
                    }
                }
                else {
                    // Other statuses: inspection alone decides, and the removal marker removes the
                    // label without asking the user.
                    string newTopAttr = string.Empty;
                    if ((originator == Originator.Agent) || !IsTopAttribute(newAttr)) {
                        newTopAttr = InspectDocument(doc, newAttr, originator);
                    }
                    if (newTopAttr != string.Empty) {
                        newAttr = newTopAttr;
                        originator = Originator.Agent;
                        if (newAttr == "__@REMOVE@__") {
                            SettingsCurrent scfg = DeleteAttributeXml(doc);
                            if (!scfg.limited) { 
                                UnclassifyDocument(doc, scfg);
                            }
                            newAttr = string.Empty;
                        }
                        else {
                            Classify(doc, newAttr, originator);
                        }
                        UpdateVisuals();
                    }
                }

            }
            catch (Exception ex) {
                WriteLog(LogLevel.EXCEPTION, "ProcessBeforePostSend: " + ex.Message);
            }
            finally {
                    // When ActiveDocument failed, doc stays null and none of the cleanup runs.
                    if (doc != null) {
                        if (mSettingsRaw.forceUser.eventReport) {
                            if (forcedWritten)
                                SendUserClassificationEvent(doc, string.Empty, string.Empty, mSettingsRaw.customPropName, newAttr, string.Empty, false);
                        }
                        if (trackRevOn) {
                            doc.TrackRevisions = true;
                        }

                    // The ActiveDocument reference is released only after every other use of doc
                    // in this handler.
                    Marshal.ReleaseComObject(doc);
                } 
            }
        }

        /// <summary>
        /// Runs before each save. It skips AutoSave, hands off to NORDATO when that integration is
        /// active, and otherwise labels and inspects the document. On Save As it records the
        /// document's state for the after-save handling.
        /// </summary>
        private void adxWordAppEvents1_DocumentBeforeSave(
			object sender, 
			AddinExpress.MSO.ADXHostBeforeSaveEventArgs e) {
            if (mPluginState == PLUGIN_STATUS.OFF) {
                return;
            }
            WriteLog(LogLevel.DEBUG, "DocumentBeforeSave");

            // WordBasic is late bound. Its IsAutosaveEvent property is read by reflection and
            // parsed as an integer, and 1 marks an AutoSave, which is skipped.
            object oBasic = null;
            try {
                oBasic = WordApp.WordBasic;

                int iAutoSave = int.Parse(oBasic.GetType().InvokeMember("IsAutosaveEvent", BindingFlags.GetProperty, null, oBasic, null).ToString());

                if (iAutoSave == 1) {
                    WriteLog(LogLevel.DEBUG, "DocumentBeforeSave: This is AutoSave, skipping...");
                    return;
                }
            }
            catch (Exception ex) {
                // If this check fails, the error is logged and the save is treated as a normal
                // one.
                WriteLog(LogLevel.EXCEPTION, "DocumentBeforeSave(oBasic): " + ex.Message);
            }
            finally {
                if (oBasic != null)
                    Marshal.ReleaseComObject(oBasic);
            }

            // HostObject may not be a Word Document; in that case the save goes ahead untouched.
            Document doc = e.HostObject as Document;
            if (doc == null)
                return;

            // NORDATO decides the save on its own through CheckNordatoFeatures, and only when one
            // of its enforcing options is set.
            if (mIntegration == INTEGRATION_TYPE.NORDATO) {
                if ((!mAllowOverrideClassification) || (mForceUserToJustify) || (mForceCorrectClassification)) {
                    e.Cancel = CheckNordatoFeatures(doc);
                }
                return;
            }

            if (mIntegration != INTEGRATION_TYPE.ELVEDOR)
                return;

            // Saves issued while this handler is labeling a document re-enter here and return at
            // once.
            if (mOnSaving)
                return;

            // For a modified document, its IUnknown pointer is added to mSavedDocs once. The
            // reference taken by GetIUnknownForObject is kept for a new entry and released for a
            // duplicate.
            if (!doc.Saved) {
                IntPtr docPtr = Marshal.GetIUnknownForObject(doc);
                bool alreadySaved = false;
                lock (mSavedDocsLock) {
                    foreach (IntPtr savedPtr in mSavedDocs) {
                        if (savedPtr == docPtr) {
                            alreadySaved = true;
                            break;
                        }
                    }
                    if (!alreadySaved) {
                        mSavedDocs.Add(docPtr);
                    }
                    else {
                        Marshal.Release(docPtr);
                    }
                }
                SettingsCurrent cfg = GetSettingsXml(doc);
                // The watermark names are checked only when the document's settings carry a
                // non-empty propValue and are not limited.
                if (cfg.propValue.Length > 0) {
                    if (!cfg.limited) {
                        CheckWatermarkNames(doc, cfg);
                    }
                }
            }

            // The close handler and the after-Save-As processing do their own labeling, so for
            // them this handler stops after the watermark check above.
            if (mOnClosing || mOnProcessingAfterSaveAsEvent)
                return;

            if (doc.ProtectionType != WdProtectionType.wdNoProtection) {
                WriteLog(LogLevel.DEBUG, "DocumentBeforeSave: doc.ProtectionType=" + doc.ProtectionType.ToString());
                return;
            }

            if ((mLogLevel & LogLevel.DEBUG) != 0) {
                WriteLog(LogLevel.DEBUG, "DocumentBeforeSave: " + "SaveAsUI=" + e.SaveAsUI.ToString() + ", Final=" + Final(doc).ToString() + ", Saved=" + doc.Saved.ToString() + ", Signed=" + IsSigned(doc).ToString());
            }

            CLASSIFICATION_STATUS csStatus = mClassificationStatus;
            // aplhaSubstring decides whether labeling runs. Example: inspection enabled, status
            // FORCEUSER, Save As dialog on an unchanged non-final document in a supported format
            // gives true. The same with status OFF gives false, and an unchanged document saved
            // without the dialog also gives false.
            bool aplhaSubstring = true;
            if (mOnSaveInspectionEnabled) {
                if (!doc.Saved || e.SaveAsUI) {
                    if ((csStatus == CLASSIFICATION_STATUS.OFF) || (csStatus == CLASSIFICATION_STATUS.ADHOC_ONLY) || !IsSupportedFormat(doc)) { 
                        aplhaSubstring = false;
                    }
                }
                else {
                    aplhaSubstring = false;
                }
            } else {
                aplhaSubstring = false;
            }

            // A final document with no changes is not relabeled, even when the Save As dialog is
            // shown.
            if (aplhaSubstring && Final(doc) && doc.Saved) {
                aplhaSubstring = false;
            }
            if (aplhaSubstring) {
                mOnSaving = true;

                bool trackRevOn = false;
                bool forcedWritten = false;
                bool finalOff = false;
                string oldAttr = string.Empty;
                string newAttr = string.Empty;
                try {
                    // Final is cleared so the label can be written, and finalOff makes the finally
                    // block set it again.
                    if (Final(doc)) {
                        finalOff = true;
                        doc.Final = false;
                    }
                    if (doc.TrackRevisions) {
                        doc.TrackRevisions = false;
                        trackRevOn = true;
                    }

                    bool haveExistingClassification = false;
                    Originator originator = Originator.Adhoc;
                    bool bAgent;
                    string label;
                    string tier;
                    string guid;
                    GetAttributeXmlEx(doc, out oldAttr, out newAttr, out bAgent, out label, out tier, out guid);
                    if (newAttr.Length > 0) {
                        haveExistingClassification = true;
                        if (bAgent) {
                            originator = Originator.Agent;
                        }
                    }

                    if (csStatus == CLASSIFICATION_STATUS.FORCEUSER) {
                        if (!haveExistingClassification) {
                            // Backing out of the menu cancels the save. finalOff is cleared, so
                            // the finally block does not set Final again.
                            if (ShowClassificationMenu(out newAttr) < 0) {
                                e.Cancel = true;
                                finalOff = false;
                            }
                            else {
                                originator = Originator.ForcedUser;
                                Classify(doc, newAttr, originator);
                                forcedWritten = true;
                                UpdateVisuals();
                            }
                        }
                    }
                    else if (csStatus == CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT) {
                        if (!haveExistingClassification) {
                            if (ShowClassificationMenu(out newAttr) < 0) {
                                e.Cancel = true;
                                finalOff = false;
                            }
                            else {
                                originator = Originator.ForcedUser;
                                Classify(doc, newAttr, originator);
                                forcedWritten = true;
                                UpdateVisuals();
                            }
                        }
                        if (!e.Cancel) {
                            // Same inspection rule as on close. Inspection's label clears
                            // forcedWritten, and the removal marker forces a fresh user choice.
                            if ((originator == Originator.Agent) || !IsTopAttribute(newAttr)) {
                                string newTopAttr = InspectDocument(doc, newAttr, originator);
                                if (newTopAttr != string.Empty) {
                                    newAttr = newTopAttr;
                                    originator = Originator.Agent;
                                    forcedWritten = false;
                                    if (newAttr == "__@REMOVE@__") {
                                        SettingsCurrent scfg = DeleteAttributeXml(doc);
                                        if (!scfg.limited) { 
                                            UnclassifyDocument(doc, scfg);
                                        }
                                        newAttr = string.Empty;
                                        UpdateVisuals();
                                        if (ShowClassificationMenu(out newAttr) < 0) {
                                            e.Cancel = true;
                                            finalOff = false;
                                        }
                                        else {
                                            originator = Originator.ForcedUser;
                                            Classify(doc, newAttr, originator);
                                            forcedWritten = true;
                                            UpdateVisuals();
                                        }
                                    }
                                    else {
                                        Classify(doc, newAttr, originator);
                                        UpdateVisuals();
                                    }
                                }
                            }
                        }
                    }
                    else {
                        // Other statuses: inspection alone decides, and the removal marker just
                        // removes the label.
                        string newTopAttr = string.Empty;
                        if ((originator == Originator.Agent) || !IsTopAttribute(newAttr)) {
                            newTopAttr = InspectDocument(doc, newAttr, originator);
                        }
                        if (newTopAttr != string.Empty) {
                            newAttr = newTopAttr;
                            originator = Originator.Agent;
                            if (newAttr == "__@REMOVE@__") {
                                SettingsCurrent scfg = DeleteAttributeXml(doc);
                                if (!scfg.limited) { 
                                    UnclassifyDocument(doc, scfg);
                                }
                                newAttr = string.Empty;
                            }
                            else {
                                Classify(doc, newAttr, originator);
                            }
                            UpdateVisuals();
                        }
                    }
                }
                catch (Exception ex) {
                    WriteLog(LogLevel.EXCEPTION, "DocumentBeforeSave(ELVEDOR)-1: " + ex.Message);
                }
                finally {
                    // Track changes and the final mark are restored even when an exception was
                    // logged.
                    if (trackRevOn) {
                        doc.TrackRevisions = true;
                    }
                    if (finalOff) {
                        WdAlertLevel oldVal = WordApp.DisplayAlerts;
                        WordApp.DisplayAlerts = WdAlertLevel.wdAlertsNone;
                        doc.Final = true;
                        WordApp.DisplayAlerts = oldVal;
                    }
                    if (mSettingsRaw.forceUser.eventReport) {
                        if (forcedWritten) 
                            SendUserClassificationEvent(doc, string.Empty, string.Empty, mSettingsRaw.customPropName, newAttr, string.Empty, false);
                    }
                }
                // Reached after the catch as well, so the reentry guard is cleared once labeling
                // ends.
                mOnSaving = false;
                // A cancelled save stops here, so no Save As state is recorded.
                if (e.Cancel) {
                    return;
                }
            }

            if (e.SaveAsUI) {
                try {
                    // Only the pointer value is kept, as an identity for the after-save
                    // comparison. The reference count added by GetIUnknownForObject is released at
                    // once.
                    mDocPtrBeforeSaveAs = Marshal.GetIUnknownForObject(doc);
                    Marshal.Release(mDocPtrBeforeSaveAs);
                    mSaveFormatBeforeSaveAs = doc.SaveFormat;
                    mFullDocNameBeforeSaveAs = doc.FullName;
                    mSavedStateBeforeSaveAs = doc.Saved;
                }
                catch (Exception ex) {
                    WriteLog(LogLevel.EXCEPTION, "DocumentBeforeSave(ELVEDOR): " + ex.Message);
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the text of the named custom document property. The result is an empty string
        /// when the document is null, the name is empty, the property is missing or not a string,
        /// or reading fails.
        /// </summary>
        string GetCustomProperty(Document doc, string attrName) {
            string res = string.Empty;
            if (doc == null)
                return res;
            if (attrName.Length == 0)
                return res;
            Office.DocumentProperties docprops = null;
            Office.DocumentProperty prop = null;
            try {
                docprops = doc.CustomDocumentProperties as Office.DocumentProperties;
                try {
                    // The indexer throws for a missing name. The empty catch leaves prop null, so
                    // the method returns an empty string.
                    prop = docprops[attrName];
                }
                catch {}
                if (prop != null) {
                    // Only string-typed properties count; any other type yields an empty string.
                    if (prop.Type == Office.MsoDocProperties.msoPropertyTypeString) {
                        res = prop.Value.ToString();
                    }
                }
            }
            catch (Exception ex) {
                WriteLog(LogLevel.EXCEPTION, "GetAttributeFromCustomProperties: " + ex.Message);
            }
            finally {
                // Both COM objects obtained here are released, whether or not a value was found.
                if (prop != null)
                    Marshal.ReleaseComObject(prop);
                if (docprops != null)
                    Marshal.ReleaseComObject(docprops);
            }
            return res;
        }
        /// <summary>
        /// Makes the named custom property exist as a string with propValue when shouldBe is true,
        /// and absent when it is false. Returns true only if it added, changed, retyped or deleted
        /// the property. The docprops collection belongs to the caller.
        /// </summary>
        bool ProcessCustomProperty(Office.DocumentProperties docprops, string propName, string propValue, bool shouldBe) {
            bool res = false;
            Office.DocumentProperty prop = null;
            try {
                try {
                    // A missing name throws here and leaves prop null.
                    prop = docprops[propName];
                }
                catch {}
                // If the property is missing and not wanted, nothing is done and the result stays
                // false.
                if (prop == null) {
                    if (shouldBe) {
                        prop = docprops.Add(propName, false, Office.MsoDocProperties.msoPropertyTypeString, propValue);
                        res = true;
                    }
                }
                else {
                    if (shouldBe) {
                        if (prop.Type == Office.MsoDocProperties.msoPropertyTypeString) {
                            // A value that already matches is left alone and reported as no
                            // change.
                            if ((prop.Value as string) != propValue) {
                                prop.Value = propValue;
                                res = true;
                            }
                        }
                        else {
                            // A property of another type is turned into a string property that
                            // carries the new value.
                            prop.Type = Office.MsoDocProperties.msoPropertyTypeString;
                            prop.Value = propValue;
                            res = true;
                        }
                    }
                    else {
                        // If the property is present but not wanted, it is deleted.
                        prop.Delete();
                        res = true;
                    }
                }
            }
            catch (Exception ex) {
                WriteLog(LogLevel.EXCEPTION, "ProcessCustomProperty: " + ex.Message);
            }
            finally {
                // Only prop is released here, including one just created by Add. docprops stays
                // with the caller.
                if (prop != null) {
                    Marshal.ReleaseComObject(prop);
                }
            }
            return res;
        }
    }
}

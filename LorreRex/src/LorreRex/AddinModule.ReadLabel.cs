/*
 * Keeps Word's ribbon menu and task pane in step with the classification label stored in the open
 * document, and reads that label back out of the document's custom XML parts. Word document and
 * window events call UpdateVisuals, which asks GetAttributeXml for the stored label and then sets
 * the menu caption, the menu's enabled state and the pane's contents. The readers GetAttributeXml,
 * GetAttributeXmlEx and GetSettingsXml first look in the shared mClassifiedDocs registry, keyed by
 * the document's IUnknown pointer and guarded by mClassifiedDocsLock. Only when the document is
 * not in the registry do they scan its parts, and then they pass the document to
 * RegisterInClassifiedDocs. Opening a document can record its label in a separate list kept for
 * the NORDATO integration and can start a timer when IsMislabeled reports a wrong label.
 * XMLPartBeforeDelete copies a label part that is about to be deleted and points the registry at
 * the copy.
 */
namespace LorreRex
{
    using System;
    using System.Runtime.InteropServices;
    using AddinExpress.MSO;
    using AddinExpress.WD;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using Microsoft.Win32;
    using System.Linq;
    using System.Net.Http;
    using Belrorix.Classifier.Core.Settings;
    using Belrorix.Classifier.ELVEDORClassifier;
    using ELVEDORSettings;
    using Util;
    using Belrorix.Classifier;

    /// <summary>
    ///   Add-in Express Add-in Module
    /// </summary>
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        /// <summary>
        /// Sets the ribbon menu and the task pane from the active document's state in three stages.
        /// With no document open, the menu is reset and disabled. When HideVisuals is true, the
        /// menu is disabled and the pane hidden. Otherwise the label, the format and the final flag
        /// are read, and one of three displays is chosen. A missing pane only skips the pane
        /// updates; the menu is still set in every case.
        /// </summary>
        private void UpdateVisuals()
        {
            WriteLog(LogLevel.DEBUG, "UpdateVisuals");

            Pane olForm = null;
            // Any failure while reading the current pane instance is swallowed, so olForm stays
            // null. Every later use of the pane in this method checks for null first.
            try { olForm = (Pane)this.adxWordTaskPanesCollectionItem1.CurrentTaskPaneInstance; } catch { }
            if (olForm == null)
            {
                WriteLog(LogLevel.DEBUG, "UpdateVisuals: olForm is null");
            }

            Microsoft.Office.Interop.Word.Documents docs = null;
            try
            {
                // Documents is a COM collection taken from WordApp. The finally releases it on
                // every path, including the early return below, so checking Count does not keep a
                // reference alive.
                docs = WordApp.Documents;
                // With no document open there is nothing to label. The menu gets the default
                // caption and is disabled, the pane is hidden, and the method returns before
                // HideVisuals is consulted.
                if (docs.Count < 1)
                {
                    this.adxRibbonMenu1.Caption = mDefaultMenuCaption;
                    this.adxRibbonMenu1.Enabled = false;
                    if (olForm != null) olForm.Visible = false;
                    return;
                }
            }
            catch (Exception ex1)
            { WriteLog(LogLevel.EXCEPTION, "UpdateVisuals-1: " + ex1.Message); }
            finally
            {
                if (docs != null) Marshal.ReleaseComObject(docs);
            }

            // HideVisuals decides whether the add-in shows anything at all. Only when it returns
            // false is the active document read.
            if (!HideVisuals())
            {
                string customPropName = String.Empty;
                string attrXML = String.Empty;
                Microsoft.Office.Interop.Word.Document doc = null;
                bool bSupportedFormat = false;
                bool final = false;
                // The four reads share one try block. If ActiveDocument or IsSupportedFormat
                // throws, the values keep their defaults: an empty label, an unsupported format
                // and not final. The method then takes the branch that disables the menu.
                try
                {
                    doc = WordApp.ActiveDocument;
                    bSupportedFormat = IsSupportedFormat(doc);
                    attrXML = GetAttributeXml(doc, ref customPropName);
                    final = Final(doc);
                }
                catch (Exception) { }
                finally
                {
                    // This method took the document from ActiveDocument and releases it here.
                    // GetAttributeXml received it as a non-null argument, so its release flag
                    // stays false and it does not release it a second time.
                    if (doc != null) Marshal.ReleaseComObject(doc);
                }

                try
                {
                    // A stored label takes precedence. The pane gets the property name, or
                    // mDefaultCustomPropName when the part had none, together with the label
                    // value. The caption becomes the label text, and the menu stays enabled unless
                    // Final reports the document as final.
                    if (attrXML.Length > 0)
                    {
                        if (olForm != null) olForm.Update(customPropName.Length > 0 ? customPropName : mDefaultCustomPropName, attrXML);
                        this.adxRibbonMenu1.Caption = attrXML;
                        this.adxRibbonMenu1.Enabled = !final;
                    }
                    else if (!bSupportedFormat || final)
                    {
                        // There is no label, and the format is unsupported or the document is
                        // final, so no label can be set. The menu is disabled with the default
                        // caption and the pane is hidden.
                        this.adxRibbonMenu1.Enabled = false;
                        this.adxRibbonMenu1.Caption = mDefaultMenuCaption;
                        if (olForm != null) olForm.Visible = false;
                    }
                    else
                    {
                        // The document is unlabelled but can take a label. The menu is enabled
                        // with the default caption so that a label can be chosen, and the pane is
                        // updated with an empty name and an empty value.
                        this.adxRibbonMenu1.Caption = mDefaultMenuCaption;
                        this.adxRibbonMenu1.Enabled = true;
                        if (olForm != null) olForm.Update(string.Empty, string.Empty);
                    }
                }
                catch (Exception ex2)
                { WriteLog(LogLevel.EXCEPTION, "UpdateVisuals-2: " + ex2.Message); }
            }
            else
            {
                // HideVisuals is true, so the pane is hidden and the menu disabled. The menu
                // caption is left as it was.
                if (olForm != null) olForm.Visible = false;
                this.adxRibbonMenu1.Enabled = false;
            }
        }

        /// <summary>
        /// Used by ShowBottomPane in place of HideVisuals, so the pane there follows classification
        /// status, ad hoc mode and integration type rather than whatever HideVisuals tests.
        /// </summary>
        internal bool HideForm()
        {
            // The form is hidden unless the document is classified, ad hoc mode is on and the
            // integration is ELVEDOR; any one of these conditions failing hides it.
            return ((mClassificationStatus == CLASSIFICATION_STATUS.UNCLASSIFIED) || !mAdhoc || (mIntegration != INTEGRATION_TYPE.ELVEDOR));
        }

        /// <summary>
        /// Works like UpdateVisuals but requires the pane. It returns at once when no pane instance
        /// exists, tests HideForm instead of HideVisuals, and never reads the final flag, so a
        /// final labelled document keeps its menu enabled.
        /// </summary>
        private void ShowBottomPane()
        {
            Pane olForm = null;
            try { olForm = (Pane)this.adxWordTaskPanesCollectionItem1.CurrentTaskPaneInstance; } catch { }
            // The lookup is guarded in the same way as in UpdateVisuals, but here a missing pane
            // ends the method, so the menu is left untouched as well.
            if (olForm == null)
            {
                WriteLog(LogLevel.DEBUG, "ShowBottomPane: olForm is null");
                return;
            }

            WriteLog(LogLevel.DEBUG, "ShowBottomPane");
            // Documents.Count is read outside any try block, so an exception raised here reaches
            // the caller instead of being logged.
            if (WordApp.Documents.Count < 1)
            {
                this.adxRibbonMenu1.Caption = mDefaultMenuCaption;
                this.adxRibbonMenu1.Enabled = false;
                olForm.Visible = false;
                return;
            }
            if (!HideForm())
            {
                string customPropName = String.Empty;
                string attrXML = String.Empty;
                Microsoft.Office.Interop.Word.Document doc = null;
                bool bSupportedFormat = false;
                // As in UpdateVisuals, a failure in ActiveDocument or IsSupportedFormat leaves an
                // empty label and an unsupported format, which leads to the disabled branch below.
                try
                {
                    doc = WordApp.ActiveDocument;
                    bSupportedFormat = IsSupportedFormat(doc);
                    attrXML = GetAttributeXml(doc, ref customPropName);
                }
                catch (Exception) { }
                finally
                {
                    if (doc != null) Marshal.ReleaseComObject(doc);
                }


                // The menu is enabled first and turned off again only for an unlabelled document
                // in an unsupported format.
                this.adxRibbonMenu1.Enabled = true;

                if (attrXML.Length > 0)
                {
                    olForm.Update(customPropName.Length > 0 ? customPropName : mDefaultCustomPropName, attrXML);
                    this.adxRibbonMenu1.Caption = attrXML;
                }
                else
                {
                    // An unlabelled document in an unsupported format hides the pane. An
                    // unlabelled document in a supported format clears the pane with an empty name
                    // and value.
                    if (!bSupportedFormat)
                    {
                        this.adxRibbonMenu1.Enabled = false;
                        olForm.Visible = false;
                    }
                    else
                    {
                        olForm.Update(string.Empty, string.Empty);
                    }
                    // Both unlabelled cases end with the default caption. A labelled document
                    // shows its label text as the caption instead.
                    this.adxRibbonMenu1.Caption = mDefaultMenuCaption;
                }
            }
            else
            {
                // HideForm is true, so the pane is hidden and the menu disabled without any
                // document being read.
                olForm.Visible = false;
                this.adxRibbonMenu1.Enabled = false;
            }
        }

        /// <summary>
        /// Shows the configured menu items through SelectFileClassification and returns the index
        /// it gives back. When that index is 0 or more, selection receives the matching item text;
        /// otherwise selection stays empty. The items are copied under mSettingsLock, so the list
        /// that gets indexed is the same one that was joined into the string, even if the settings
        /// change meanwhile.
        /// </summary>
        private int ShowClassificationMenu(out string selection)
        {
            selection = string.Empty;

            List<string> MenuItems = new List<string>();
            string strAllItems = string.Empty;

            lock (mSettingsLock)
            {
                foreach (string item in mMenuItems)
                {
                    MenuItems.Add(item);
                    // Each item is followed by a null character, and one more null character
                    // closes the list. Items A and B give "A\0B\0\0", and an empty menu gives a
                    // single null character.
                    strAllItems = strAllItems + item + "\0";
                }

                strAllItems += "\0";
            }

            // SelectFileClassification receives only the joined string. Its result is returned
            // unchanged, so a negative value reaches the caller as is.
            int sel = SelectFileClassification(strAllItems);
            if (sel >= 0)
            {
                // The index is applied to the copied list, which keeps the same order as the
                // joined string.
                selection = MenuItems[sel];
            }

            return sel;
        }

        /// <summary>
        /// Switching documents, activating a window and resizing a window all refresh the menu and
        /// the pane through UpdateVisuals.
        /// </summary>
        private void adxWordAppEvents1_DocumentChange(object sender, EventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "DocumentChange");
            UpdateVisuals();
        }

        private void adxWordAppEvents1_WindowActivate(object sender, object hostObj, object window)
        {
            WriteLog(LogLevel.DEBUG, "WindowActivate");
            UpdateVisuals();
        }

        /// <summary>
        /// The window deactivation event is wired up but does nothing.
        /// </summary>
        private void adxWordAppEvents1_WindowDeactivate(object sender, object hostObj, object window)
        { }

        private void adxWordAppEvents1_WindowSize(object sender, object hostObj, object window)
        {
            WriteLog(LogLevel.DEBUG, "WindowSize");
            UpdateVisuals();
        }

        /// <summary>
        /// Does nothing while the plug-in is OFF. For NORDATO it reads the label from the custom
        /// properties, can track the document and can check for a wrong label. For every other
        /// integration it passes the document to RegisterInClassifiedDocs unless the classification
        /// status is UNCLASSIFIED.
        /// </summary>
        private void adxWordAppEvents1_DocumentOpen(object sender, object hostObj)
        {
            if (mPluginState == PLUGIN_STATUS.OFF)
                return;

            WriteLog(LogLevel.DEBUG, "DocumentOpen");

            INTEGRATION_TYPE integration;
            CLASSIFICATION_STATUS classificationStatus;
            bool forceCorrectClassification;
            // The three settings are copied under mSettingsLock, so the rest of the handler works
            // on one consistent set of values.
            lock (mSettingsLock)
            {
                integration = mIntegration;
                classificationStatus = mClassificationStatus;
                forceCorrectClassification = mForceCorrectClassification;
            }

            if (integration == INTEGRATION_TYPE.NORDATO)
            {
                // hostObj is cast with as, so a host object that is not a Word document skips this
                // whole branch.
                Microsoft.Office.Interop.Word.Document doc = hostObj as Microsoft.Office.Interop.Word.Document;
                if (doc != null)
                {
                    WriteLog(LogLevel.DEBUG, "DocumentOpen: " + doc.Name);

                    // Nordato labels are only tracked when overriding is blocked or a justification
                    // is required.
                    if (!mAllowOverrideClassification || mForceUserToJustify)
                    {
                        string labelName, labelValue;
                        FindLabelInCustomProperties(doc, out labelName, out labelValue);
                        // An empty label name means FindLabelInCustomProperties found no label,
                        // and the document is not added to the NORDATO list.
                        if (labelName.Length > 0)
                        {
                            RegisterInClassifiedDocsNordato(doc, labelName, labelValue);
                            WriteLog(LogLevel.DEBUG, "DocumentOpen: " + labelName + ": " + labelValue);
                        }
                    }

                    // The wrong-label check runs whether or not the label was registered above,
                    // and it depends only on the forceCorrectClassification setting.
                    if (forceCorrectClassification)
                    {
                        string labelTextToShow;
                        string dependentLabelTextToShow;
                        List<string> labels;
                        string timestamp;
                        // IsMislabeled writes its reason straight into the field mMislabelReason,
                        // and the other outputs are thrown away. Only a document reported as
                        // mislabelled starts mDocumentOpenMislabeledTimer and stores its name in
                        // mDocumentOpenName.
                        if (IsMislabeled(integration, doc, out labelTextToShow, out dependentLabelTextToShow, out labels, out timestamp, out mMislabelReason))
                        {
                            mDocumentOpenMislabeledTimer.Start();
                            mDocumentOpenName = doc.Name;
                        }
                    }
                }
            }
            else // ELVEDOR or MSIP
            {
                // For ELVEDOR and MS the document is passed on whenever classification is active,
                // whether or not it already carries a label.
                if (classificationStatus != CLASSIFICATION_STATUS.UNCLASSIFIED)
                {
                    Microsoft.Office.Interop.Word.Document doc = hostObj as Microsoft.Office.Interop.Word.Document;
                    RegisterInClassifiedDocs(doc);
                }
            }
        }

        /// <summary>
        /// A new document is only logged here and is not registered.
        /// </summary>
        private void adxWordAppEvents1_NewDocument(object sender, object hostObj)
        {
            WriteLog(LogLevel.DEBUG, "NewDocument");
        }

        /// <summary>
        /// Returns the label value from the document's label XML part and sets customPropName to
        /// the property name stored beside it. Each output stays unchanged (an empty return, an
        /// untouched ref) when its node is missing or any step throws. A null doc means the active
        /// document, which this method then releases itself. A document already in mClassifiedDocs
        /// is read through the part id stored there. Any other document is found by scanning its
        /// parts and is then passed to RegisterInClassifiedDocs.
        /// </summary>
        internal string GetAttributeXml(Microsoft.Office.Interop.Word.Document doc, ref string customPropName)
        {
            string attrValue = string.Empty;
            IntPtr pUnk = IntPtr.Zero;
            bool release = false;
            Microsoft.Office.Core.CustomXMLParts xmlParts = null;
            Microsoft.Office.Core.CustomXMLPart xmlPart = null;
            Microsoft.Office.Core.CustomXMLNode xmlNode = null;
            try
            {
                // release records that this method took the reference from ActiveDocument and must
                // release it in the finally.
                if (doc == null)
                {
                    doc = WordApp.ActiveDocument;
                    release = true;
                }

                if (doc != null)
                {
                    xmlParts = doc.CustomXMLParts;

                    // Documents are matched by their IUnknown pointer, which COM identity keeps
                    // the same for one object whichever interface it is reached through.
                    // GetIUnknownForObject adds a reference, which the finally releases.
                    pUnk = Marshal.GetIUnknownForObject(doc);

                    bool found = false;
                    // The registry lock is held while the part is read, so the matched entry's
                    // part id cannot change during the read. XMLPartBeforeDelete takes the same
                    // lock before it rewrites an id.
                    lock (mClassifiedDocsLock)
                    {
                        for (int c = 0; c < mClassifiedDocs.Count; c++)
                        {
                            if (pUnk == mClassifiedDocs[c].docPtr)
                            {
                                // SelectByID can return null when the stored id no longer names a
                                // part. The outputs then stay empty.
                                xmlPart = xmlParts.SelectByID(mClassifiedDocs[c].xmlPartId);

                                if (xmlPart != null)
                                {
                                    // A label part has a root element named by mAttributeInternal,
                                    // and its attrValue and customPropName children are reached by
                                    // absolute paths built from that root.
                                    string schema = "/" + mAttributeInternal + "/";

                                    xmlNode = xmlPart.SelectSingleNode(schema + "attrValue");
                                    if (xmlNode != null)
                                    {
                                        attrValue = xmlNode.Text;
                                        // Each node is released and set to null before the
                                        // variable is reused, so the outer finally only releases a
                                        // node left over from an exception.
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode(schema + "customPropName");
                                    if (xmlNode != null)
                                    {
                                        customPropName = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }
                                }

                                // found is set even when the stored part has gone, so a registered
                                // document is never scanned again here.
                                found = true;
                                break;
                            }
                        }
                    }

                    if (!found)
                    {
                        // Custom XML parts are indexed from 1, and the scan runs from the newest
                        // part backwards, taking the first non-built-in part whose root is the
                        // label element; its values are read even when the label nodes are
                        // missing, in which case the results stay empty.
                        for (int c = xmlParts.Count; c > 0; c--)
                        {
                            // Each part gets its own try block, so a part that throws is skipped
                            // and the scan moves on to the next lower index.
                            try
                            {
                                xmlPart = xmlParts[c];

                                // The assignment inside the condition keeps the root node in
                                // xmlNode so it can be released on the next line. For a built-in
                                // part, the && skips SelectSingleNode entirely.
                                if (!xmlPart.BuiltIn && (xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal)) != null)
                                {
                                    Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    string schema = "/" + mAttributeInternal + "/";

                                    xmlNode = xmlPart.SelectSingleNode(schema + "attrValue");
                                    if (xmlNode != null)
                                    {
                                        attrValue = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode(schema + "customPropName");
                                    if (xmlNode != null)
                                    {
                                        customPropName = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    // The document is passed to RegisterInClassifiedDocs only on a
                                    // match, and the loop stops at the first matching part.
                                    RegisterInClassifiedDocs(doc);
                                    break;
                                }
                            }
                            catch (Exception) { }
                            finally
                            {
                                // Each part from the indexer is released as the loop moves on;
                                // after a break the finally still releases it, and the reference
                                // is cleared so the outer finally does not release it again.
                                if (xmlPart != null) { Marshal.ReleaseComObject(xmlPart); xmlPart = null; }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                // This cleanup covers the exception paths: a node or part still held when
                // something threw, the parts collection, and the added IUnknown reference.
                if (xmlNode != null) Marshal.ReleaseComObject(xmlNode);
                if (xmlPart != null) Marshal.ReleaseComObject(xmlPart);
                if (xmlParts != null) Marshal.ReleaseComObject(xmlParts);
                if (pUnk != IntPtr.Zero) Marshal.Release(pUnk);
                // A document supplied by the caller is never released here, only one fetched from
                // ActiveDocument, as marked by release.
                if (release && (doc != null)) Marshal.ReleaseComObject(doc);
            }

            return attrValue;
        }

        /// <summary>
        /// Uses the same registry-then-scan lookup as GetAttributeXml but returns the label fields
        /// through out parameters: value, property name, computer name, user name and timestamp.
        /// Each stays empty, and setBySystem stays false, unless its node is found. On the scan
        /// path computerName and userName are not read, so they stay empty there, while setBySystem
        /// is still taken from the userName node.
        /// </summary>
        internal void GetAttributeXmlEx(Microsoft.Office.Interop.Word.Document doc, out string labelName, out string labelValue, out bool setBySystem, out string computerName, out string userName, out string timestamp)
        {
            setBySystem = false;
            labelName = string.Empty;
            labelValue = string.Empty;
            userName = string.Empty;
            computerName = string.Empty;
            timestamp = string.Empty;
            IntPtr pUnk = IntPtr.Zero;
            bool release = false;
            Microsoft.Office.Core.CustomXMLParts xmlParts = null;
            Microsoft.Office.Core.CustomXMLPart xmlPart = null;
            Microsoft.Office.Core.CustomXMLNode xmlNode = null;
            try
            {
                if (doc == null)
                {
                    doc = WordApp.ActiveDocument;
                    release = true;
                }

                if (doc != null)
                {
                    xmlParts = doc.CustomXMLParts;

                    pUnk = Marshal.GetIUnknownForObject(doc);

                    bool found = false;
                    lock (mClassifiedDocsLock)
                    {
                        for (int c = 0; c < mClassifiedDocs.Count; c++)
                        {
                            if (pUnk == mClassifiedDocs[c].docPtr)
                            {
                                xmlPart = xmlParts.SelectByID(mClassifiedDocs[c].xmlPartId);

                                if (xmlPart != null)
                                {
                                    // The registry path reads attrValue, customPropName,
                                    // computerName, userName and timestamp, five children in all.
                                    string schema = "/" + mAttributeInternal + "/";

                                    xmlNode = xmlPart.SelectSingleNode(schema + "attrValue");
                                    if (xmlNode != null)
                                    {
                                        labelValue = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode(schema + "customPropName");
                                    if (xmlNode != null)
                                    {
                                        labelName = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode(schema + "computerName");
                                    if (xmlNode != null)
                                    {
                                        computerName = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode(schema + "userName");
                                    if (xmlNode != null)
                                    {
                                        userName = xmlNode.Text;
                                        // == is an ordinal, case-sensitive comparison, so only the
                                        // exact text "System" sets setBySystem; "system" does not.
                                        if (userName == "System")
                                            setBySystem = true;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode(schema + "timestamp");
                                    if (xmlNode != null)
                                    {
                                        timestamp = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }
                                }

                                found = true;
                                break;
                            }
                        }
                    }

                    if (!found)
                    {
                        // The scan works as in GetAttributeXml: newest part first, the first
                        // non-built-in part with the label root wins, and the document is then
                        // registered.
                        for (int c = xmlParts.Count; c > 0; c--)
                        {
                            try
                            {
                                xmlPart = xmlParts[c];

                                if (!xmlPart.BuiltIn && (xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal)) != null)
                                {
                                    Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    string schema = "/" + mAttributeInternal + "/";

                                    xmlNode = xmlPart.SelectSingleNode(schema + "attrValue");
                                    if (xmlNode != null)
                                    {
                                        labelValue = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode(schema + "customPropName");
                                    if (xmlNode != null)
                                    {
                                        labelName = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode(schema + "userName");
                                    if (xmlNode != null)
                                    {
                                        // setBySystem follows the same exact "System" test as on
                                        // the registry path, but the user name itself is not kept.
                                        if (xmlNode.Text == "System")
                                            setBySystem = true;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode(schema + "timestamp");
                                    if (xmlNode != null)
                                    {
                                        timestamp = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    RegisterInClassifiedDocs(doc);
                                    break;
                                }
                            }
                            catch (Exception) { }
                            finally
                            {
                                if (xmlPart != null) { Marshal.ReleaseComObject(xmlPart); xmlPart = null; }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                if (xmlNode != null) Marshal.ReleaseComObject(xmlNode);
                if (xmlPart != null) Marshal.ReleaseComObject(xmlPart);
                if (xmlParts != null) Marshal.ReleaseComObject(xmlParts);
                if (pUnk != IntPtr.Zero) Marshal.Release(pUnk);
                if (release && (doc != null)) Marshal.ReleaseComObject(doc);
            }
        }

        /// <summary>
        /// Reads the full label settings of a document into a new SettingsCurrent, using the same
        /// registry-then-scan lookup as GetAttributeXml. A field whose node is missing keeps
        /// whatever SettingsCurrent gives it by default, and on failure the object comes back with
        /// the values read up to that point. The limited flag is set to false when the part holds a
        /// watermark image, watermark text, an hdr element or an ftr element, so it keeps its
        /// default value only when none of these is present.
        /// </summary>
        private SettingsCurrent GetSettingsXml(Microsoft.Office.Interop.Word.Document doc)
        {
            // The object is created before any COM call, so a failure part way through still
            // returns it with its default values and any fields already read.
            SettingsCurrent settings = new SettingsCurrent();

            IntPtr pUnk = IntPtr.Zero;
            bool release = false;
            Microsoft.Office.Core.CustomXMLParts xmlParts = null;
            Microsoft.Office.Core.CustomXMLPart xmlPart = null;
            Microsoft.Office.Core.CustomXMLNode xmlNode = null;
            try
            {
                if (doc == null)
                {
                    doc = WordApp.ActiveDocument;
                    release = true;
                }

                if (doc != null)
                {
                    xmlParts = doc.CustomXMLParts;
                    
                    pUnk = Marshal.GetIUnknownForObject(doc);

                    bool found = false;
                    lock (mClassifiedDocsLock)
                    {
                        for (int c = 0; c < mClassifiedDocs.Count; c++)
                        {
                            if (pUnk == mClassifiedDocs[c].docPtr)
                            {
                                xmlPart = xmlParts.SelectByID(mClassifiedDocs[c].xmlPartId);

                                if (xmlPart != null)
                                {
                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/attrValue");
                                    if (xmlNode != null)
                                    {
                                        settings.propValue = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    // An image watermark takes precedence: when wm/image exists,
                                    // wm/text is not read and watermarkText keeps its default.
                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/wm/image");
                                    if (xmlNode != null)
                                    {
                                        settings.limited = false;
                                        settings.watermarkImage = true;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }
                                    else
                                    {
                                        xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/wm/text");
                                        if (xmlNode != null)
                                        {
                                            settings.limited = false;
                                            settings.watermarkText = xmlNode.Text;
                                            Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                        }
                                    }

                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/timestamp");
                                    if (xmlNode != null)
                                    {
                                        settings.timestamp = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/customPropName");
                                    if (xmlNode != null)
                                    {
                                        settings.customPropName = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    // hdr and ftr are only tested while limited is still true,
                                    // since either of them can only clear the flag, and a flag
                                    // that is already cleared needs no further test.
                                    if (settings.limited)
                                    {
                                        xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/hdr");
                                        if (xmlNode != null)
                                        {
                                            settings.limited = false;
                                            Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                        }
                                    }

                                    if (settings.limited)
                                    {
                                        xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/ftr");
                                        if (xmlNode != null)
                                        {
                                            settings.limited = false;
                                            Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                        }
                                    }

                                    // computerName, userName and guid are copied as text with no
                                    // checks, so any text in those nodes ends up in the settings.
                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/computerName");
                                    if (xmlNode != null)
                                    {
                                        settings.computerName = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/userName");
                                    if (xmlNode != null)
                                    {
                                        settings.userName = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/guid");
                                    if (xmlNode != null)
                                    {
                                        settings.guid = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }
                                }

                                found = true;
                                break;
                            }
                        }
                    }

                    if (!found)
                    {
                        // The scan path reads the same nodes in the same order and with the same
                        // limited logic as the registry path, then passes the document to
                        // RegisterInClassifiedDocs.
                        for (int c = xmlParts.Count; c > 0; c--)
                        {
                            try
                            {
                                xmlPart = xmlParts[c];

                                if (!xmlPart.BuiltIn && (xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal)) != null)
                                {
                                    Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/attrValue");
                                    if (xmlNode != null)
                                    {
                                        settings.propValue = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/wm/image");
                                    if (xmlNode != null)
                                    {
                                        settings.limited = false;
                                        settings.watermarkImage = true;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }
                                    else
                                    {
                                        xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/wm/text");
                                        if (xmlNode != null)
                                        {
                                            settings.limited = false;
                                            settings.watermarkText = xmlNode.Text;
                                            Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                        }
                                    }

                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/timestamp");
                                    if (xmlNode != null)
                                    {
                                        settings.timestamp = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/customPropName");
                                    if (xmlNode != null)
                                    {
                                        settings.customPropName = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    if (settings.limited)
                                    {
                                        xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/hdr");
                                        if (xmlNode != null)
                                        {
                                            settings.limited = false;
                                            Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                        }
                                    }

                                    if (settings.limited)
                                    {
                                        xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/ftr");
                                        if (xmlNode != null)
                                        {
                                            settings.limited = false;
                                            Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                        }
                                    }
                                    
                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/computerName");
                                    if (xmlNode != null)
                                    {
                                        settings.computerName = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/userName");
                                    if (xmlNode != null)
                                    {
                                        settings.userName = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    xmlNode = xmlPart.SelectSingleNode("/" + mAttributeInternal + "/guid");
                                    if (xmlNode != null)
                                    {
                                        settings.guid = xmlNode.Text;
                                        Marshal.ReleaseComObject(xmlNode); xmlNode = null;
                                    }

                                    RegisterInClassifiedDocs(doc);
                                    break;
                                }
                            }
                            catch (Exception) { }
                            finally
                            {
                                if (xmlPart != null) { Marshal.ReleaseComObject(xmlPart); xmlPart = null; }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                if (xmlNode != null) Marshal.ReleaseComObject(xmlNode);
                if (xmlPart != null) Marshal.ReleaseComObject(xmlPart);
                if (xmlParts != null) Marshal.ReleaseComObject(xmlParts);
                if (pUnk != IntPtr.Zero) Marshal.Release(pUnk);
                if (release && (doc != null)) Marshal.ReleaseComObject(doc);
            }

            return settings;
        }

        /// <summary>
        /// Returns Word's Final flag for the document, or false when reading it throws. The
        /// exception is logged at DEBUG level. UpdateVisuals uses this flag to disable the menu.
        /// </summary>
        private bool Final(Microsoft.Office.Interop.Word.Document doc)
        {
            bool retVal = false;

            try
            {
                retVal = doc.Final;
            }
            catch (Exception ex) { WriteLog(LogLevel.DEBUG, "Final - EXCEPTION: " + ex.Message); }

            return retVal;
        }

            /// <summary>
            /// Joins, in order and with no separator, the text of each child element's own text
            /// child under hfNode. Children with texts A and B give "AB", and a child without a
            /// text child adds nothing. CustomXMLNodes is indexed from 1 to Count. If something
            /// throws part way, the text gathered so far is returned. The caller keeps ownership of
            /// hfNode, which is not released here.
            /// </summary>
            private string GetHeaderFooterText(Microsoft.Office.Core.CustomXMLNode hfNode)
        {
            string strText = string.Empty;
            Microsoft.Office.Core.CustomXMLNodes childNodes = null;
            Microsoft.Office.Core.CustomXMLNode childNode = null;
            Microsoft.Office.Core.CustomXMLNode textNode = null;

            try
            {
                childNodes = hfNode.ChildNodes;
                if (childNodes != null)
                {
                    for (int i = 1; i <= childNodes.Count; i++)
                    {
                        childNode = childNodes[i];
                        if (childNode != null)
                        {
                            textNode = childNode.SelectSingleNode("text");
                            if (textNode != null)
                            {
                                strText += textNode.Text;
                                Marshal.ReleaseComObject(textNode); textNode = null;
                            }
                            Marshal.ReleaseComObject(childNode); childNode = null;
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                if (textNode != null) Marshal.ReleaseComObject(textNode);
                if (childNode != null) Marshal.ReleaseComObject(childNode);
                if (childNodes != null) Marshal.ReleaseComObject(childNodes);
            }

            return strText;
        }

        /// <summary>
        /// Adds the document to mClassifiedDocsNordato with its label name and value, unless its
        /// IUnknown pointer is already listed. A second registration keeps the first entry's label
        /// and discards the new values.
        /// </summary>
        private void RegisterInClassifiedDocsNordato(Microsoft.Office.Interop.Word.Document doc, string labelName, string labelValue)
        {
            IntPtr pUnk = IntPtr.Zero;
            try
            {
                pUnk = Marshal.GetIUnknownForObject(doc);

                lock (mClassifiedDocsLock)
                {
                    for (int c = 0; c < mClassifiedDocsNordato.Count; c++)
                    {
                        // Returning from inside the lock still runs the finally, which releases
                        // the duplicate reference just taken.
                        if (pUnk == mClassifiedDocsNordato[c].docPtr) // already registered
                            return;
                    }

                    ClassifiedDocumentInfoNordato classifiedInfo = new ClassifiedDocumentInfoNordato();
                    classifiedInfo.docPtr = pUnk;
                    classifiedInfo.labelName = labelName;
                    classifiedInfo.labelValue = labelValue;

                    mClassifiedDocsNordato.Add(classifiedInfo);
                    // The list now owns this IUnknown reference; zeroing the local stops the
                    // finally block from releasing it, and the reference is only released in
                    // UnregisterFromClassifiedDocsNordato.
                    pUnk = IntPtr.Zero; // so that it is not released
                }
            }
            catch (Exception ex)
            { WriteLog(LogLevel.EXCEPTION, "RegisterInClassifiedDocsT: " + ex.Message); }
            finally
            {
                if (pUnk != IntPtr.Zero) Marshal.Release(pUnk); // in case not stored
            }
        }

        /// <summary>
        /// Removes the document's entry from mClassifiedDocsNordato. It releases the reference that
        /// registration stored in the entry, then the one taken here for the comparison. A document
        /// that is not listed leaves the list unchanged.
        /// </summary>
        private void UnregisterFromClassifiedDocsNordato(Microsoft.Office.Interop.Word.Document doc)
        {
            IntPtr pUnk = IntPtr.Zero;
            try
            {
                pUnk = Marshal.GetIUnknownForObject(doc);

                // unregister from list
                lock (mClassifiedDocsLock)
                {
                    for (int c = 0; c < mClassifiedDocsNordato.Count; c++)
                    {
                        if (pUnk == mClassifiedDocsNordato[c].docPtr)
                        {
                            // The stored reference is released before the entry is removed. The
                            // local pUnk still holds its own reference until the finally, so the
                            // object stays alive throughout.
                            Marshal.Release(mClassifiedDocsNordato[c].docPtr);
                            mClassifiedDocsNordato.RemoveAt(c);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            { WriteLog(LogLevel.EXCEPTION, "UnregisterFromClassifiedDocsT: " + ex.Message); }
            finally
            {
                if (pUnk != IntPtr.Zero) Marshal.Release(pUnk);
            }
        }

        /// <summary>
        /// When given a custom XML part whose root is the label element, adds a part with the same
        /// XML to the same collection. It then points the owning document's mClassifiedDocs entry
        /// at the new part's id, so the registry lookups keep finding the label once the old part
        /// is gone. Parts without the label root are left alone. A document with no registry entry
        /// still gets the copy, but no id is changed.
        /// </summary>
        private void XMLPartBeforeDelete(Microsoft.Office.Core.CustomXMLPart OldPart)
        {
            Microsoft.Office.Core.CustomXMLNode node = null;
            Microsoft.Office.Core.CustomXMLParts xmlParts = null;
            Microsoft.Office.Core.CustomXMLPart xmlPart = null;
            Microsoft.Office.Interop.Word.Document doc = null;
            IntPtr pUnk = IntPtr.Zero;
            try
            {
                node = OldPart.SelectSingleNode("/" + mAttributeInternal);
                if (node != null)
                {
                    xmlParts = OldPart.Parent as Microsoft.Office.Core.CustomXMLParts;
                    string xml = OldPart.XML;
                    // Add takes the XML text, and Type.Missing leaves out the optional schema
                    // collection. The copy receives a new id, which is why the registry entry has
                    // to be rewritten below.
                    xmlPart = xmlParts.Add(xml, Type.Missing);
                    // The collection's Parent is the owning document. If the as cast gives null,
                    // GetIUnknownForObject throws, and the catch logs the exception.
                    doc = xmlParts.Parent as Microsoft.Office.Interop.Word.Document;
                    pUnk = Marshal.GetIUnknownForObject(doc);

                    lock (mClassifiedDocsLock)
                    {
                        for (int c = 0; c < mClassifiedDocs.Count; c++)
                        {
                            if (pUnk == mClassifiedDocs[c].docPtr)
                            {
                                // From now on the entry names the copy, so GetAttributeXml,
                                // GetAttributeXmlEx and GetSettingsXml read the label through the
                                // new id.
                                mClassifiedDocs[c].xmlPartId = xmlPart.Id;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { WriteLog(LogLevel.EXCEPTION, "XMLPartBeforeDelete: " + ex.Message); }
            finally
            {
                // Every COM object taken here is released, whether or not the part held a label.
                // Each one is checked for null because an early exception can leave some of them
                // unset.
                if (xmlParts != null) Marshal.ReleaseComObject(xmlParts);
                if (xmlPart != null) Marshal.ReleaseComObject(xmlPart);
                if (node != null) Marshal.ReleaseComObject(node);
                if (doc != null) Marshal.ReleaseComObject(doc);
                if (pUnk != IntPtr.Zero) Marshal.Release(pUnk);
            }
        }

        /// <summary>
        /// Sets every out value to empty, with labels as a new empty list, then dispatches by
        /// integration type to the matching check, which fills the values by ref. Any other
        /// integration type returns false with all outputs empty. The NORDATO check takes no
        /// timestamp, so timestamp stays empty for that integration.
        /// </summary>
        private bool IsMislabeled(INTEGRATION_TYPE integration, Microsoft.Office.Interop.Word.Document doc, out string labelTextToShow, out string dependentLabelTextToShow, out List<string> labels, out string timestamp, out string mislabelReason)
        {
            labelTextToShow = string.Empty;
            dependentLabelTextToShow = string.Empty;
            labels = new List<string>();
            timestamp = string.Empty;
            mislabelReason = string.Empty;

            switch (integration)
            {
                case INTEGRATION_TYPE.ELVEDOR:
                    return IsMislabeledELVEDOR(doc, ref labelTextToShow, ref dependentLabelTextToShow, ref labels, ref timestamp, ref mislabelReason);
                case INTEGRATION_TYPE.NORDATO:
                    return IsMislabeledNordato(doc, ref labelTextToShow, ref dependentLabelTextToShow, ref labels, ref mislabelReason);
                case INTEGRATION_TYPE.MS:
                    return IsMislabeledMSIP(doc, ref labelTextToShow, ref dependentLabelTextToShow, ref labels, ref timestamp, ref mislabelReason);
                default:
                    return false;
            }
        }
    }
}

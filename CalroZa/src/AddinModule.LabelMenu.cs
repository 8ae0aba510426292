/*
 * Runs the ribbon label menu and the bottom task pane of a PowerPoint add-in, and reads and keeps
 * a classification label that is stored as a custom XML part in each presentation. A menu click
 * passes policy checks for override permission, owner-only, downgrade and justification before
 * SaveAttributeXml or DeleteAttributeXml changes the label. UpdateVisuals then refreshes the menu
 * caption and the pane, and an event file is written to the requests directory. GetAttributeXml
 * and GetAttributeXmlEx look for the label part first through mClassifiedDocs, a list guarded by
 * mClassifiedDocsLock and keyed by each presentation's COM IUnknown pointer, and otherwise scan
 * the document's parts. PowerPoint application events refresh the visuals and, when a presentation
 * opens, may register its label or start the mislabel timer. The COM objects fetched here are
 * released in finally blocks.
 */
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

using Microsoft.Win32;
using Microsoft.Office.Core;
using AddinExpress.MSO;
using AddinExpress.PP;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using Microsoft.Office.Interop.PowerPoint;
using CustomXMLPart = Microsoft.Office.Core.CustomXMLPart;
using System.Text;

namespace CalroZa
{
    /// <summary>
    ///   Add-in Express Add-in Module
    /// </summary>
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Handles a click on a label item in the ribbon menu. It reads the current label from the
        /// active presentation, applies the override, owner and justification rules, then saves or
        /// deletes the label, refreshes the visuals and may report the change as an event.
        /// </summary>
        private void adxRibbonMenu1Button_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            WriteLog(LogLevel.DEBUG, "OnClick");

            // Only ADXRibbonButton senders are handled, because the button's Tag and Caption carry
            // the chosen action and label value.
            AddinExpress.MSO.ADXRibbonButton button = sender as AddinExpress.MSO.ADXRibbonButton;
            if (button == null)
            {
                return;
            }

            PowerPoint.Presentation doc = null;
            try
            {
                doc = PowerPointApp.ActivePresentation;
                GetAttributeXmlEx(doc, out string initialLabelName, out string initialLabelValue, out bool setBySystemILV, out string computerName, out string userName, out string timestamp);
                // Builds the NUL-separated text passed to the blocking and justification dialogs.
                // For a label named Level with value Internal it is
                // "%CLASSIFICATION_LABEL%\0Level:Internal\0". With no label it is
                // "%CLASSIFICATION_LABEL%\0:\0".
                string ILVToShow = "%CLASSIFICATION_LABEL%\0" + initialLabelName + ":" + initialLabelValue + "\0";
                // A Tag of -1 marks the remove-label item. Removal is blocked when overriding is
                // not allowed, when the override option is 1 or 2, or when owner-only mode is on
                // and the current user is not the owner of the existing classification.
                if (button.Tag == -1)
                {
                    // remove classification
                    if (!mAllowOverrideClassification || mAllowOverrideClassificationOpt == 1 || mAllowOverrideClassificationOpt == 2 || (mOwnerOnly && !IsOwnerOfClassification(computerName, userName)))
                    {
                        FileClassificationBlockedMessageBox(ILVToShow);
                        return;
                    }

                    // When justification is forced, removal is finished inside this block and
                    // returns. Without justification, control falls through to the common delete
                    // path further down.
                    if (mForceUserToJustify)
                    {
                        // Puts the file name ahead of the label text, so the dialog gets
                        // "%FILE%\0<name>\0%CLASSIFICATION_LABEL%\0...".
                        ILVToShow = "%FILE%\0" + doc.Name + "\0" + ILVToShow;
                        string jReason;
                        // A true result means the user cancelled the dialog. jReason holds the
                        // text the user entered, and it is sent with the event either way.
                        bool blockedByUser = GetOverrideClassifyJustification(ILVToShow, out jReason);
                        if (blockedByUser)
                        {
                            WriteLog(LogLevel.DEBUG, "OnClick: Declassification canceled, reason: UJ");
                        }
                        else
                        {
                            DeleteAttributeXml(doc, false);
                            this.adxRibbonMenu1.Caption = mDefaultMenuCaption;
                            UpdateVisuals();
                        }

                        // The event is sent whether the removal went ahead or was cancelled.
                        // blockedByUser tells the two cases apart, and the new label fields stay
                        // empty.
                        SendUserClassificationEvent(doc, initialLabelName, initialLabelValue, "", "", jReason, blockedByUser);
                        return;
                    }
                }
                else
                {
                    // The menu item's caption is the label value that gets written.
                    string newLabelValue = button.Caption;
                    // The checks below run only when the presentation already has a label. An
                    // unlabelled presentation goes straight to the common save path.
                    if (initialLabelValue.Length > 0)
                    {
                        if (newLabelValue == initialLabelValue)
                        {
                            // Choosing the value the presentation already has is still refused for
                            // a user who is not the owner in owner-only mode. Otherwise the label
                            // is saved again through the common path.
                            if (mOwnerOnly && !IsOwnerOfClassification(computerName, userName))
                            {
                                FileClassificationBlockedMessageBox(ILVToShow);
                                return;
                            }
                        }
                        else
                        {
                            // IsDowngrading compares the old and new values. With override option
                            // 1, a downgrade is refused outright.
                            bool fileDowngraded = IsDowngrading(initialLabelValue, newLabelValue);
                            if (!mAllowOverrideClassification || 
                                (mOwnerOnly && !IsOwnerOfClassification(computerName, userName)) || 
                                (mAllowOverrideClassificationOpt == 1 && fileDowngraded))
                            {
                                FileClassificationBlockedMessageBox(ILVToShow);
                                return;
                            }

                            // Justification option 2 never asks for a reason. Option 1 asks only
                            // on a downgrade, and any other option asks on every change. For
                            // example, with option 1, moving to a higher value skips the dialog
                            // and falls through to the common save.
                            if (mForceUserToJustify && mForceUserToJustifyOpt != 2u)
                            {
                                if (mForceUserToJustifyOpt != 1u || fileDowngraded)
                                {
                                    ILVToShow = "%FILE%\0" + doc.Name + "\0" + ILVToShow;
                                    string jReason;
                                    bool blockedByUser = GetOverrideClassifyJustification(ILVToShow, out jReason);
                                    if (blockedByUser)
                                    {
                                        WriteLog(LogLevel.DEBUG, "OnClick: Changing classification canceled, reason: UJ");
                                        SendUserClassificationEvent(doc, initialLabelName, initialLabelValue, "", "", jReason, blockedByUser);
                                    }
                                    else
                                    {
                                        // The label is saved with Originator.Adhoc, and the event
                                        // reports the configured custom property name together
                                        // with the new value.
                                        this.SaveAttributeXml(doc, newLabelValue, Originator.Adhoc, false);
                                        this.adxRibbonMenu1.Caption = newLabelValue;
                                        UpdateVisuals();
                                        SendUserClassificationEvent(doc, initialLabelName, initialLabelValue, mSettingsRaw.customPropName, newLabelValue, jReason, blockedByUser);
                                    }
                                    // Returns in both outcomes so the common path below does not
                                    // save or report the change a second time.
                                    return;
                                }
                            }
                        }
                    }
                }

                // This is the common path for changes that need no justification. customPropName
                // and newLabelValueSelected stay empty for a removal, so the event then carries an
                // empty new label.
                string customPropName = string.Empty;
                string newLabelValueSelected = string.Empty;
                if (button.Tag == -1)
                {
                    this.DeleteAttributeXml(doc, false);
                    this.adxRibbonMenu1.Caption = mDefaultMenuCaption;
                }
                else
                {
                    this.SaveAttributeXml(doc, button.Caption, Originator.Adhoc, false);
                    this.adxRibbonMenu1.Caption = button.Caption;
                    customPropName = mSettingsRaw.customPropName;
                    newLabelValueSelected = button.Caption;
                }
                UpdateVisuals();

                // An event is written only when reporting is enabled and the value actually
                // changed. Removing a label from an unlabelled file compares "" with "" and sends
                // nothing.
                if (mSettingsRaw.adhoc.eventReport && newLabelValueSelected != initialLabelValue)
                {
                    SendUserClassificationEvent(doc, initialLabelName, initialLabelValue, customPropName, newLabelValueSelected, string.Empty, false);
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "OnClick: " + ex.Message);
            }
            finally
            {
                // The return statements inside try still pass through here, so the active
                // presentation reference is released on every path.
                if (doc != null) Marshal.ReleaseComObject(doc);
            }
        }

        internal bool HideVisuals()
        {
            // The visuals are shown only when classification is on, adhoc labelling is enabled and
            // the integration is ELVEDOR.
            return (CLASSIFICATION_STATUS.OFF == mClassificationStatus || !mAdhoc || AddinModule.INTEGRATION_TYPE.ELVEDOR != mIntegration);
        }
        /// <summary>
        /// Brings the ribbon menu and the task pane into line with the active presentation. It
        /// disables everything when no presentation is open, shows the stored label when there is
        /// one, and disables the menu for formats it does not support or for files marked final.
        /// </summary>
        private void UpdateVisuals()
        {
            WriteLog(LogLevel.DEBUG, "UpdateVisuals");

            Pane olForm = null;
            try
            {
                // Getting the pane instance can throw before the pane exists. The error is
                // swallowed and the rest of the method runs with a null pane.
                olForm = this.adxPowerPointTaskPanesCollectionItem1.TaskPaneInstance as Pane;
            }
            catch { }
            if (olForm == null)
            {
                WriteLog(LogLevel.DEBUG, "UpdateVisuals: olForm is null");
            }

            PowerPoint.Presentations docs = null;
            try
            {
                docs = PowerPointApp.Presentations;
                // With no presentations open there is nothing to label, so the menu is reset and
                // disabled and the pane hidden. The finally block still releases the collection.
                if (docs.Count < 1)
                {
                    this.adxRibbonMenu1.Caption = mDefaultMenuCaption;
                    this.adxRibbonMenu1.Enabled = false;
                    if (olForm != null) olForm.Visible = false;
                    return;
                }
            }
            catch (Exception ex)
            {
                // A failure while reading the collection is only logged, and the update goes on to
                // the active-presentation checks.
                WriteLog(LogLevel.EXCEPTION, "UpdateVisuals-1: " + ex.Message);
            }
            finally
            {
                if (docs != null) Marshal.ReleaseComObject(docs);
            }

            // When visuals are hidden by the settings, only the else branch runs. The menu is
            // disabled there and its caption is left unchanged.
            if (!HideVisuals())
            {
                string customPropName = string.Empty;
                string attributeValue = string.Empty;
                bool formatOk = false;
                bool final = false;

                PowerPoint.Presentation doc = null;
                try
                {
                    doc = PowerPointApp.ActivePresentation;
                    // An unsaved presentation has no extension, which IsSupportedFormat accepts.
                    formatOk = IsSupportedFormat(System.IO.Path.GetExtension(doc.FullName).ToLower());
                    attributeValue = GetAttributeXml(doc, ref customPropName);
                    // Any failure here, such as no active presentation, leaves the defaults: empty
                    // label, unsupported format and not final.
                    final = doc.Final;
                }
                catch (Exception) { }
                finally
                {
                    if (doc != null) Marshal.ReleaseComObject(doc);
                }

                try
                {
                    // A stored label takes priority over the format check, so a labelled file in
                    // an unsupported format still shows its label.
                    if (attributeValue.Length > 0)
                    {
                        if (olForm != null)
                        {
                            // The pane falls back to mDefaultCustomPropName when the part has no
                            // customPropName node.
                            olForm.Update((customPropName.Length > 0 ? customPropName : this.mDefaultCustomPropName), attributeValue);
                        }
                        this.adxRibbonMenu1.Caption = attributeValue;
                        // A presentation marked final keeps its label on display, but the menu is
                        // disabled so the label cannot be changed.
                        this.adxRibbonMenu1.Enabled = !final;
                    }
                    else if (!formatOk || final)
                    {
                        // Covers unlabelled files that are final or in an unsupported format. They
                        // cannot be labelled, so the menu is disabled and the pane hidden.
                        this.adxRibbonMenu1.Enabled = false;
                        this.adxRibbonMenu1.Caption = mDefaultMenuCaption;
                        if (olForm != null) olForm.Visible = false;
                    }
                    else
                    {
                        // An unlabelled, editable and supported file can be labelled, so the menu
                        // is enabled and the pane cleared.
                        this.adxRibbonMenu1.Caption = mDefaultMenuCaption;
                        this.adxRibbonMenu1.Enabled = true;
                        if (olForm != null)
                        {
                            olForm.Update(string.Empty, string.Empty);
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, "UpdateVisuals-2: " + ex.Message);
                }
            }
            else
            {
                if (olForm != null)
                {
                    olForm.Visible = false;
                }
                this.adxRibbonMenu1.Enabled = false;
            }
        }
        /// <summary>
        /// Tests the same three conditions as HideVisuals. ShowBottomPane calls this method and
        /// UpdateVisuals calls HideVisuals, so changing one leaves the other as it is.
        /// </summary>
        internal bool HideForm()
        {
            return (CLASSIFICATION_STATUS.OFF == mClassificationStatus || !mAdhoc || AddinModule.INTEGRATION_TYPE.ELVEDOR != mIntegration);
        }
        /// <summary>
        /// Sets up the bottom pane and the menu for the active presentation. Unlike UpdateVisuals,
        /// it needs the pane to exist and does not look at the Final flag.
        /// </summary>
        private void ShowBottomPane()
        {
            Pane olForm = null;
            try
            {
                olForm = this.adxPowerPointTaskPanesCollectionItem1.TaskPaneInstance as Pane;
            }
            catch { }

            // Without a pane instance the method ends at once and leaves the menu untouched.
            if (olForm == null)
            {
                WriteLog(LogLevel.DEBUG, "ShowBottomPane: olForm is null");
                return;
            }

            WriteLog(LogLevel.DEBUG, "ShowBottomPane");

            PowerPoint.Presentations docs = null;
            try
            {
                docs = PowerPointApp.Presentations;
                // The same no-presentation reset as in UpdateVisuals, except here the pane is
                // known to be non-null.
                if (docs.Count < 1)
                {
                    this.adxRibbonMenu1.Caption = mDefaultMenuCaption;
                    this.adxRibbonMenu1.Enabled = false;
                    olForm.Visible = false;
                    return;
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ShowBottomPane: " + ex.Message);
            }
            finally
            {
                if (docs != null) Marshal.ReleaseComObject(docs);
            }

            if (!HideForm())
            {
                string customPropName = string.Empty;
                string attributeValue = string.Empty;
                bool formatOk = false;
                PowerPoint.Presentation doc = null;
                try
                {
                    doc = PowerPointApp.ActivePresentation;
                    formatOk = IsSupportedFormat(System.IO.Path.GetExtension(doc.FullName).ToLower());
                    attributeValue = GetAttributeXml(doc, ref customPropName);
                }
                catch (Exception) { }
                finally
                {
                    if (doc != null) Marshal.ReleaseComObject(doc);
                }

                // The menu is enabled first. Only the unsupported, unlabelled case below disables
                // it again.
                adxRibbonMenu1.Enabled = true;

                // With a label, the pane shows the stored property name, or the default name when
                // that is empty, together with the value. An unlabelled supported file gets a
                // cleared pane.
                if (attributeValue.Length > 0)
                {
                    olForm.Update((customPropName.Length > 0 ? customPropName : mDefaultCustomPropName), attributeValue);
                    this.adxRibbonMenu1.Caption = attributeValue;
                }
                else if (formatOk)
                {
                    olForm.Update(string.Empty, string.Empty);
                    this.adxRibbonMenu1.Caption = mDefaultMenuCaption;
                }
                else
                {
                    // Reached when there is no label and the format is not supported, which
                    // includes the case where reading the active presentation failed.
                    adxRibbonMenu1.Enabled = false;
                    olForm.Visible = false;
                    this.adxRibbonMenu1.Caption = mDefaultMenuCaption;
                }
            }
            else
            {
                this.adxRibbonMenu1.Enabled = false;
                olForm.Visible = false;
            }
        }

        /// <summary>
        /// Returns the label value from the presentation's label XML part, or an empty string.
        /// customPropName is set only when the part has that node, so otherwise the caller's value
        /// is kept. A null doc means the active presentation, which this method then releases
        /// itself.
        /// </summary>
        internal string GetAttributeXml(PowerPoint.Presentation doc, ref string customPropName)
        {
            string attributeValue = string.Empty;

            IntPtr docPtr = System.IntPtr.Zero;
            bool doMyRelease = false;
            CustomXMLParts xmlParts = null;
            CustomXMLPart xmlPart = null;
            CustomXMLNode node = null;
            try
            {
                if (doc == null)
                {
                    doc = PowerPointApp.ActivePresentation;
                    doMyRelease = true;
                }

                if (doc != null)
                {
                    xmlParts = doc.CustomXMLParts;
                    // The IUnknown pointer identifies the presentation in mClassifiedDocs.
                    // GetIUnknownForObject adds a reference, and Marshal.Release in the finally
                    // block returns it.
                    docPtr = Marshal.GetIUnknownForObject(doc);

                    bool foundInRegistry = false;
                    // Holding the lock keeps the registry from changing during the search. The XML
                    // reads run while the lock is held.
                    lock (mClassifiedDocsLock)
                    {
                        for (int i = 0; i < mClassifiedDocs.Count; i++)
                        {
                            if (docPtr == mClassifiedDocs[i].docPtr)
                            {
                                // The registered part id is looked up directly. If that part no
                                // longer exists, the value stays empty.
                                xmlPart = xmlParts.SelectByID(mClassifiedDocs[i].xmlPartId);
                                if (xmlPart != null)
                                {
                                    // If the internal name is L, the value is read from
                                    // /L/attrValue and the property name from /L/customPropName.
                                    string path = "/" + this.mAttributeInternal + "/";
                                    node = xmlPart.SelectSingleNode(path + "attrValue");
                                    if (node != null)
                                    {
                                        attributeValue = node.Text;
                                        Marshal.ReleaseComObject(node);
                                        node = null;
                                    }

                                    node = xmlPart.SelectSingleNode(path + "customPropName");
                                    if (node != null)
                                    {
                                        customPropName = node.Text;
                                        Marshal.ReleaseComObject(node);
                                        node = null;
                                    }
                                }
                                // A registry hit stops the search even when the part was not
                                // found, so the fallback scan below runs only for presentations
                                // that are not registered.
                                foundInRegistry = true;
                                break;
                            }
                        }
                    }

                    if (!foundInRegistry)
                    {
                        // Custom XML parts are scanned from the last one down to index 1. The
                        // first part that is not built in and whose root is the label element is
                        // used and registered, even if it has no attrValue or customPropName node.
                        for (int i = xmlParts.Count; i > 0; i--) // xmlParts is 1-based
                        {
                            // Each part has its own try, so an error on one part only skips that
                            // part. The finally block releases the part on every pass, which
                            // leaves xmlPart null for the outer cleanup.
                            try
                            {
                                xmlPart = xmlParts[i]; ;
                                if (false == xmlPart.BuiltIn && xmlPart.SelectSingleNode("/" + this.mAttributeInternal) != null)
                                {
                                    string path = "/" + this.mAttributeInternal + "/";
                                    node = xmlPart.SelectSingleNode(path + "attrValue");
                                    if (node != null)
                                    {
                                        attributeValue = node.Text;
                                        Marshal.ReleaseComObject(node);
                                        node = null;
                                    }
                                    node = xmlPart.SelectSingleNode(path + "customPropName");
                                    if (node != null)
                                    {
                                        customPropName = node.Text;
                                        Marshal.ReleaseComObject(node);
                                        node = null;
                                    }

                                    // The matching document is registered through
                                    // RegisterInClassifiedDocs, and the scan stops at the first
                                    // match found from the end.
                                    RegisterInClassifiedDocs(doc);
                                    break;
                                }
                            }
                            catch (Exception) { }
                            finally
                            {
                                if (xmlPart != null)
                                {
                                    Marshal.ReleaseComObject(xmlPart);
                                    xmlPart = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                // Releases whatever the registry branch or an early exception left behind. The
                // presentation is released only when this method fetched it.
                if (node != null) Marshal.ReleaseComObject(node);
                if (xmlPart != null) Marshal.ReleaseComObject(xmlPart);
                if (xmlParts != null) Marshal.ReleaseComObject(xmlParts);
                if (docPtr != System.IntPtr.Zero) Marshal.Release(docPtr);
                if (doMyRelease && doc != null) Marshal.ReleaseComObject(doc);
            }

            return attributeValue;
        }

        /// <summary>
        /// Works like GetAttributeXml but also returns the computer name, user name and timestamp,
        /// and whether the label was set by the system. Every output starts empty or false, so a
        /// missing part or node leaves that default.
        /// </summary>
        internal void GetAttributeXmlEx(PowerPoint.Presentation doc, out string labelName, out string labelValue, out bool setBySystem, out string computerName, out string userName, out string timestamp)
        {
            setBySystem = false;
            labelName = string.Empty;
            labelValue = string.Empty;
            userName = string.Empty;
            computerName = string.Empty;
            timestamp = string.Empty;

            IntPtr docPtr = System.IntPtr.Zero;
            bool doMyRelease = false;
            CustomXMLParts xmlParts = null;
            CustomXMLPart xmlPart = null;
            CustomXMLNode node = null;
            try
            {
                if (doc == null)
                {
                    doc = PowerPointApp.ActivePresentation;
                    doMyRelease = true;
                }

                if (doc != null)
                {
                    xmlParts = doc.CustomXMLParts;
                    docPtr = Marshal.GetIUnknownForObject(doc);

                    bool foundInRegistry = false;
                    lock (mClassifiedDocsLock)
                    {
                        for (int i = 0; i < mClassifiedDocs.Count; i++)
                        {
                            if (docPtr == mClassifiedDocs[i].docPtr)
                            {
                                xmlPart = xmlParts.SelectByID(mClassifiedDocs[i].xmlPartId);
                                if (xmlPart != null)
                                {
                                    string path = "/" + this.mAttributeInternal + "/";
                                    node = xmlPart.SelectSingleNode(path + "attrValue");
                                    if (node != null)
                                    {
                                        labelValue = node.Text;
                                        Marshal.ReleaseComObject(node);
                                        node = null;
                                    }

                                    node = xmlPart.SelectSingleNode(path + "customPropName");
                                    if (node != null)
                                    {
                                        labelName = node.Text;
                                        Marshal.ReleaseComObject(node);
                                        node = null;
                                    }

                                    node = xmlPart.SelectSingleNode(path + "computerName");
                                    if (node != null)
                                    {
                                        computerName = node.Text;
                                        Marshal.ReleaseComObject(node);
                                        node = null;
                                    }

                                    node = xmlPart.SelectSingleNode(path + "userName");
                                    if (node != null)
                                    {
                                        userName = node.Text;
                                        // Only the exact text "System" counts as a label set by
                                        // the system.
                                        if (userName == "System")
                                        {
                                            setBySystem = true;
                                        }
                                        Marshal.ReleaseComObject(node);
                                        node = null;
                                    }

                                    node = xmlPart.SelectSingleNode(path + "timestamp");
                                    if (node != null)
                                    {
                                        timestamp = node.Text;
                                        Marshal.ReleaseComObject(node);
                                        node = null;
                                    }
                                }
                                foundInRegistry = true;
                                break;
                            }
                        }
                    }

                    if (!foundInRegistry)
                    {
                        // The fallback scan reads the same part as the registry branch, but here
                        // userName only sets setBySystem. computerName and userName keep their
                        // empty defaults on this path.
                        for (int i = xmlParts.Count; i > 0; i--) // xmlParts is 1-based
                        {
                            try
                            {
                                xmlPart = xmlParts[i]; ;
                                if (false == xmlPart.BuiltIn && xmlPart.SelectSingleNode("/" + this.mAttributeInternal) != null)
                                {
                                    string path = "/" + this.mAttributeInternal + "/";
                                    node = xmlPart.SelectSingleNode(path + "attrValue");
                                    if (node != null)
                                    {
                                        labelValue = node.Text;
                                        Marshal.ReleaseComObject(node);
                                        node = null;
                                    }
                                    node = xmlPart.SelectSingleNode(path + "customPropName");
                                    if (node != null)
                                    {
                                        labelName = node.Text;
                                        Marshal.ReleaseComObject(node);
                                        node = null;
                                    }

                                    node = xmlPart.SelectSingleNode(path + "userName");
                                    if (node != null)
                                    {
                                        if (node.Text == "System")
                                        {
                                            setBySystem = true;
                                        }
                                        Marshal.ReleaseComObject(node);
                                        node = null;
                                    }

                                    node = xmlPart.SelectSingleNode(path + "timestamp");
                                    if (node != null)
                                    {
                                        timestamp = node.Text;
                                        Marshal.ReleaseComObject(node);
                                        node = null;
                                    }

                                    // As in GetAttributeXml, the document is registered at the
                                    // first matching part from the end, and the scan stops.
                                    RegisterInClassifiedDocs(doc);
                                    break;
                                }
                            }
                            catch (Exception) { }
                            finally
                            {
                                if (xmlPart != null)
                                {
                                    Marshal.ReleaseComObject(xmlPart);
                                    xmlPart = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                if (node != null) Marshal.ReleaseComObject(node);
                if (xmlPart != null) Marshal.ReleaseComObject(xmlPart);
                if (xmlParts != null) Marshal.ReleaseComObject(xmlParts);
                if (docPtr != System.IntPtr.Zero) Marshal.Release(docPtr);
                if (doMyRelease && doc != null) Marshal.ReleaseComObject(doc);
            }
        }
        /// <summary>
        /// Records a presentation's label name and value in mClassifiedDocsNordato, keyed by its
        /// IUnknown pointer. If the document is already there, nothing is added and the stored
        /// values are not changed.
        /// </summary>
        void RegisterInClassifiedDocsNordato(PowerPoint.Presentation doc, string labelName, string labelValue)
        {
            IntPtr docPtr = IntPtr.Zero;
            try
            {
                docPtr = Marshal.GetIUnknownForObject(doc);

                lock (mClassifiedDocsLock)
                {
                    for (int i = 0; i < mClassifiedDocsNordato.Count; i++)
                    {
                        if (docPtr == mClassifiedDocsNordato[i].docPtr)
                        {
                            return;
                        }
                    }
                    ClassifiedDocumentInfoNordato cdi = new ClassifiedDocumentInfoNordato();
                    cdi.docPtr = docPtr;
                    cdi.labelName = labelName;
                    cdi.labelValue = labelValue;
                    mClassifiedDocsNordato.Add(cdi);
                    // The list now owns the added reference. Clearing the local pointer stops the
                    // finally block from releasing it. On the duplicate path the pointer is still
                    // set and gets released.
                    docPtr = IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "RegisterInClassifiedDocsT: " + ex.Message);
                return;
            }
            finally
            {
                if (docPtr != System.IntPtr.Zero) Marshal.Release(docPtr);
            }
        }
        /// <summary>
        /// Removes a presentation from mClassifiedDocsNordato, matched by its IUnknown pointer. No
        /// match means no change.
        /// </summary>
        void UnregisterFromClassifiedDocsNordato(PowerPoint.Presentation doc)
        {
            IntPtr docPtr = IntPtr.Zero;
            try
            {
                docPtr = Marshal.GetIUnknownForObject(doc);

                lock (mClassifiedDocsLock)
                {
                    for (int i = 0; i < mClassifiedDocsNordato.Count; i++)
                    {
                        if (docPtr == mClassifiedDocsNordato[i].docPtr)
                        {
                            // Releases the reference the list held since registration. The
                            // reference taken just above is released separately in the finally
                            // block.
                            Marshal.Release(mClassifiedDocsNordato[i].docPtr);
                            mClassifiedDocsNordato.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "UnregisterFromClassifiedDocsT: " + ex.Message);
                return;
            }
            finally
            {
                if (docPtr != System.IntPtr.Zero) Marshal.Release(docPtr);
            }
        }

		/// <summary>
		/// When a custom XML part whose root is the label element is about to be deleted, its XML
		/// is copied into a new part of the same collection. The registry entry for that
		/// presentation is then pointed at the new part's id, so later lookups find the copy.
		/// </summary>
		private void XMLPartBeforeDelete(CustomXMLPart OldPart)
		{
            CustomXMLNode node = null;
            CustomXMLParts xmlParts = null;
            CustomXMLPart newPart = null;
            PowerPoint.Presentation doc = null;
			IntPtr docPtr = System.IntPtr.Zero;
			try
			{
				// Parts without the label root element are ignored, and only the node is released.
				node = OldPart.SelectSingleNode("/" + mAttributeInternal);
				if(node != null)
				{
					xmlParts = OldPart.Parent as CustomXMLParts;
					string xml = OldPart.XML;
					newPart = xmlParts.Add(xml);
                    // The owning presentation is reached through the collection's Parent so that
                    // its registry entry can be found by IUnknown pointer.
                    doc = xmlParts.Parent as PowerPoint.Presentation;
                    docPtr = Marshal.GetIUnknownForObject(doc);
					lock(mClassifiedDocsLock)
					{
						for(int i = 0; i < mClassifiedDocs.Count; i++)
						{
							if(docPtr == mClassifiedDocs[i].docPtr)
							{
								// Only the first matching entry is updated. An unregistered
								// presentation still gets the copied part, but no registry entry
								// is changed.
								mClassifiedDocs[i].xmlPartId = newPart.Id;
								break;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				WriteLog(LogLevel.EXCEPTION, "XMLPartBeforeDelete: " + ex.Message);
				return;
			}
			finally
			{
                // The part being deleted is the caller's object and is not released here. Only the
                // references this handler obtained are released.
                if (xmlParts != null) Marshal.ReleaseComObject(xmlParts);
				if(newPart != null) Marshal.ReleaseComObject(newPart);
				if(node != null) Marshal.ReleaseComObject(node);
				if(doc != null) Marshal.ReleaseComObject(doc);
				if(docPtr != System.IntPtr.Zero) Marshal.Release(docPtr);
			}
		}

		/// <summary>
		/// Sends the mislabel check to the handler for the given integration. All outputs are reset
		/// first, and an unknown integration is never reported as mislabeled.
		/// </summary>
		private bool IsMislabeled(INTEGRATION_TYPE integration, PowerPoint.Presentation doc, out string labelTextToShow, out string dependentLabelTextToShow, out List<string> labels, out string timestamp, out string mislabelReason)
		{
			labelTextToShow = string.Empty;
			dependentLabelTextToShow = string.Empty;
			labels = new List<string>();
			timestamp = string.Empty;
			mislabelReason = string.Empty;

			switch(integration)
			{
				case INTEGRATION_TYPE.ELVEDOR:
					return IsMislabeledELVEDOR(doc, ref labelTextToShow, ref dependentLabelTextToShow, ref labels, ref timestamp, ref mislabelReason);
				case INTEGRATION_TYPE.NORDATO:
					// The NORDATO check supplies no timestamp, so timestamp stays empty for that
					// integration.
					return IsMislabeledNordato(doc, ref labelTextToShow, ref dependentLabelTextToShow, ref labels, ref mislabelReason);
				case INTEGRATION_TYPE.MS:
					return IsMislabeledMSIP(doc, ref labelTextToShow, ref dependentLabelTextToShow, ref labels, ref timestamp, ref mislabelReason);
                // Any other integration value returns false with empty outputs.
                default:
					return false;
            }
		}
		/// <summary>
		/// Checks a presentation's stored label against the classification settings, stopping at
		/// the first failure. It returns true with a reason when the label is missing, has the
		/// wrong name, has an unknown value, or does not match the custom property. A null document
		/// or an unsupported format counts as not mislabeled.
		/// </summary>
		private bool IsMislabeledELVEDOR(PowerPoint.Presentation doc, ref string labelTextToShow, ref string dependentLabelTextToShow, ref List<string> labels, ref string timestamp, ref string mislabelReason)
		{
			if(doc == null)
			{
				return false;
			}

			if(!IsSupportedFormat(System.IO.Path.GetExtension(doc.FullName).ToLower()))
			{
				return false;
			}

			string labelName;
			string labelValue;
			// Only the label name, the value and the timestamp are needed. The timestamp goes
			// straight back to the caller.
			GetAttributeXmlEx(doc, out labelName, out labelValue, out _, out _, out _, out timestamp);
			// Missing either the name or the value counts as unclassified.
			if(labelName.Length == 0 || labelValue.Length == 0)
			{
				mislabelReason = "Unclassified";
				return true;
			}

			// The settings are read under mSettingsLock so the name, the values list and the index
			// into it stay consistent with each other.
			lock(mSettingsLock)
			{
				if(labelName != mClassificationCfg.mainLabelName)
				{
					mislabelReason = "Unrecognized Classification Label Name";
					return true;
				}

				// The match is an exact, case-sensitive comparison against each configured value's
				// name.
				int index = FindValue(labelValue, mClassificationCfg.mainLabelValues);
				if(index == -1)
				{
					mislabelReason = "Unrecognized Classification Label Value";
					return true;
				}

				// The custom property named by the label name must be non-empty and equal the
				// label value. A file labelled Level:Internal needs a property Level whose value
				// is Internal.
				string customPropName = GetCustomProperty(doc, labelName);
				if(customPropName.Length == 0 || customPropName != labelValue)
				{
					mislabelReason = "Classification Label Name or Value is missing from Custom Properties";
					return true;
				}

				// On success the caller gets the configured display text and a single "name:value"
				// entry in labels.
				labelTextToShow = mClassificationCfg.mainLabelValues[index].text;
				labels.Add(labelName + ":" + labelValue);
			}
			return false;
		}
		/// <summary>
		/// Linear search that returns the index of the first entry whose name equals value, or -1.
		/// With names [Public, Internal], "Internal" gives 1 and "internal" gives -1.
		/// </summary>
		private int FindValue(string value, List<ClassificationValue> values)
		{
			for(int i = 0; i < values.Count; i++)
			{
				if(value == values[i].name)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Expects a lowercased extension. An empty extension, as for an unsaved presentation,
		/// counts as supported, as do ".pptx" and ".pptm". For example, "Deck.PPTX" lowercased
		/// gives ".pptx" and is accepted, while ".ppt" is not.
		/// </summary>
		internal bool IsSupportedFormat(string extension)
		{
			return extension.Length <= 0 || extension == ".pptx" || extension == ".pptm";
		}

		/// <summary>
		/// A new presentation only refreshes the visuals. Nothing is registered here.
		/// </summary>
		private void adxPowerPointAppEvents1_NewPresentation(object sender, object hostObj)
		{
			WriteLog(LogLevel.DEBUG, "NewPresentation");
			UpdateVisuals();
		}
		/// <summary>
		/// Refreshes the visuals, then, unless the plugin is off, applies the integration-specific
		/// open handling to the presentation that was opened.
		/// </summary>
		private void adxPowerPointAppEvents1_PresentationOpen(object sender, object hostObj)  // hostObj = PowerPoint.Presentation
		{
			WriteLog(LogLevel.DEBUG, "PresentationOpen");
			UpdateVisuals();

			if(mPluginState == PLUGIN_STATUS.OFF)
			{
                return;
			}

			INTEGRATION_TYPE integrationType;
			CLASSIFICATION_STATUS classificationStatus;
			bool forceCorrectClassification;
			// The three settings are copied under the lock so the rest of the handler works from
			// one consistent snapshot.
			lock(mSettingsLock)
			{
				integrationType = mIntegration;
				classificationStatus = mClassificationStatus;
				forceCorrectClassification = mForceCorrectClassification;
			}

			switch(integrationType)
			{
				case INTEGRATION_TYPE.NORDATO:
                    {
					    PowerPoint.Presentation doc = hostObj as PowerPoint.Presentation;
					    if(doc != null)
					    {
						    WriteLog(LogLevel.DEBUG, "PresentationOpen: " + doc.Name);
                            // The label is recorded at open only when overriding is disallowed or
                            // justification is required.
                            if(!mAllowOverrideClassification || mForceUserToJustify)
                            {
						        string labelName;
						        string labelValue;
						        // A label is registered only when a label name was found in the
						        // custom properties.
						        FindLabelInCustomProperties(doc, out labelName, out labelValue);
						        if(labelName.Length > 0)
						        {
							        RegisterInClassifiedDocsNordato(doc, labelName, labelValue);
							        WriteLog(LogLevel.DEBUG, "PresentationOpen: " + labelName + ": " + labelValue);
						        }
                            }

						    if(forceCorrectClassification)
						    {
							    string labelTextToShow;
							    string dependentLabelTextToShow;
							    string timestamp;
							    List<string> labels = new List<string>();
                                // When the presentation is mislabeled, the reason is stored in
                                // mMislabelReason, the open-mislabel timer is started and the
                                // document's name is kept for later use.
                                if(IsMislabeled(integrationType, doc, out labelTextToShow, out dependentLabelTextToShow, out labels, out timestamp, out mMislabelReason))
                                {
								    mDocumentOpenMislabeledTimer.Start();
									mDocumentOpenName = doc.Name;
								}
						    }
					    }
                    }
					break;
				default:
                    {
                        // For the other integrations the presentation is registered only while
                        // classification is off.
                        if(classificationStatus == CLASSIFICATION_STATUS.OFF)
					    {
						    PowerPoint.Presentation doc = hostObj as PowerPoint.Presentation;
						    RegisterInClassifiedDocs(doc);
					    }
                    }
					break;
			}
		}

    /// <summary>
    /// Fired when PowerPoint updates its command bars. A non-zero mDocPtrBeforeSave marks a save in
    /// progress, and in that case the after-save message is sent before the visuals are refreshed.
    /// </summary>
    private void adxPowerPointAppEvents1_CommandBarsUpdate(object sender, EventArgs e)
		{
			WriteLog(LogLevel.DEBUG, "CommandBarsUpdate");
			if(mDocPtrBeforeSave != System.IntPtr.Zero)
			{
				SendMessage(WM_RiseAfterSaveEvent);
			}

			UpdateVisuals();
		}
		/// <summary>
		/// Switching windows changes the active presentation, so the menu and pane are refreshed.
		/// </summary>
		private void adxPowerPointAppEvents1_WindowActivate(object sender, object hostObj, object window) // object PowerPoint.Presentation, object PowerPoint.DocumentWindow
		{
			WriteLog(LogLevel.DEBUG, "WindowActivate");
			UpdateVisuals();
		}
        private void adxPowerPointAppEvents1_WindowDeactivate(object sender, object hostObj, object window) // object PowerPoint.Presentation, object PowerPoint.DocumentWindow
        {
        }

        /// <summary>
        /// Writes a classification-change event as a request file in mRequestsDirectory. The file
        /// holds a 4-byte length followed by NUL-separated UTF-16 fields: "ppt", "FCE", the full
        /// path, the old name:value, the new name:value, the user's reason, the blocked flag "1" or
        /// "0", and the built-in document properties.
        /// </summary>
        private void SendUserClassificationEvent(Microsoft.Office.Interop.PowerPoint.Presentation doc, string initialLabelName, string initialLabelValue, string newLabelName, string newLabelValue, string UserDescription, bool blockedByUser)
        {
            string tempReqFile = string.Empty;
            try
            {
                char delim = '\0';
                string data = "ppt" + delim;
                data += "FCE" + delim;
                data += doc.FullName + delim;
                // An empty old or new value leaves that field empty, but its delimiter is still
                // written, so the field positions never shift.
                if (initialLabelValue.Length > 0)
                {
                    data += initialLabelName + ":" + initialLabelValue;
                }
                data += delim;

                if (newLabelValue.Length > 0)
                {
                    data += newLabelName + ":" + newLabelValue;
                }
                data += delim;
                data += UserDescription + delim;
                data += (blockedByUser ? "1" : "0") + delim;
                data += GetBuiltinDocumentProperties(doc);

                // The tick count makes each request file name unique within the prefix.
                string parcelName = mParcelNamePrefix + DateTime.Now.Ticks.ToString();
                tempReqFile = Path.Combine(mRequestsDirectory, parcelName);

                using (FileStream fs = File.Create(tempReqFile))
                {
                    var bdata = Encoding.Unicode.GetBytes(data);
                    // The length prefix counts itself. For 10 characters of data, UTF-16 gives 20
                    // bytes, so the prefix holds 24. BitConverter writes it in the machine's byte
                    // order.
                    var len = BitConverter.GetBytes(4 + bdata.Length); // DWORD length + data length
                    fs.Write(len, 0, len.Length);
                    fs.Write(bdata, 0, bdata.Length);
                }
                WriteLog(LogLevel.DEBUG, "SendClassificationEvent: event sent '" + data + "'");
                // Clearing the path marks success, so the finally block keeps the file. After a
                // failure the partly written file is deleted.
                tempReqFile = string.Empty;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SendClassificationEvent: " + ex.Message);
            }
            finally
            {
                try
                {
                    // Errors while deleting the leftover file are ignored so cleanup cannot throw
                    // out of the method.
                    if (tempReqFile.Length > 0) File.Delete(tempReqFile);
                }
                catch { }
            }
        }
    }
}

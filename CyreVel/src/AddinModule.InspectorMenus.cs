/*
 * Builds and handles the classification menus on Outlook inspector ribbons: one menu for mail read
 * and compose windows, one for appointment windows, and the pane that shows the current label.
 * Each OnCreate handler reads the active item's classification and stored attachment info and
 * releases the COM objects. It then rebuilds the menu from mMenuItems under mSettingsLock, marking
 * the current label, disabling entries past the attachment-derived index and sometimes adding a
 * remove entry. The click handlers write the chosen label to the item or clear it, refresh the
 * pane through ShowInspectorForm, and set the menu caption. NewInspector copies a classification
 * into newly opened appointments and unsent meeting items according to the mPressedButton flags,
 * clearing each flag as it is used.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using AddinExpress.OL;
using AddinExpress.MSO;
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;


namespace CyreVel
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        /// <summary>
        /// Rebuilds the mail inspector's classification menu each time it opens. One button is
        /// added per entry of mMenuItems, the current label gets a check image, entries above the
        /// attachment-derived index are disabled, and a separator plus a remove button are appended
        /// when the rules at the end allow it.
        /// </summary>
        private void adxRibbonMenuInspector_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
        {
            // Both stay null when there is no inspector, no item, an unsupported item type or an
            // exception. The menu is then built with no check mark, no disabled entries and no
            // remove button.
            ClassificationData mailClass = null;
            List<AttachmentInfo> attachInfo = null;
            object item = null;
            Inspector inspector = null;
            try
            {
                inspector = OutlookApp.ActiveInspector();
                if (inspector != null)
                {
                    item = inspector.CurrentItem;
                    if (item != null)
                    {
                        // Only mail, meeting and appointment items are read here; any other item
                        // type leaves mailClass and attachInfo null.
                        if (item is MailItem || item is MeetingItem || item is AppointmentItem)
                        {
                            mailClass = GetClassification(item);
                            // we get it as property, because if this is a sent meeting invitation on exchange account then 
                            // this array should have been stored already just after sending event of the invitation
                            attachInfo = GetAttachmentsInfoAsProperty(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "RibbonMenuInspector_OnCreate: " + ex.Message);
            }
            finally
            {
                // Released in finally so the COM references drop even when a read above throws.
                // The menu code below only uses the managed results, so it runs after the release.
                if (item != null) Marshal.ReleaseComObject(item);
                if (inspector != null) Marshal.ReleaseComObject(inspector);
            }

            // Drops the controls already in the menu before the new set is added, so each opening
            // rebuilds the list from scratch.
            e.Clear();
            // mMenuItems is shared with the click handlers and settings code, so the whole rebuild
            // reads it under the same lock.
            lock (mSettingsLock)
            {
                int nTotalSensitivityNumber = -1;
                int nCurrentClassSensitivityNumber = -1;

                if (mailClass != null)
                {
                    nTotalSensitivityNumber = DeduceAttachmentsClassificationIndex(attachInfo, mMenuItems);
                    nCurrentClassSensitivityNumber = mMenuItems.IndexOf(mailClass.labelValue);
                }
                // A -1 from either lookup is turned into mMenuItems.Count, an index no button has.
                // Example with 4 labels: a label not in the list gives 4, so no button gets the
                // check image, and a deduced index of 4 disables nothing.
                if (nTotalSensitivityNumber == -1)
                {
                    nTotalSensitivityNumber = mMenuItems.Count;
                }
                if (nCurrentClassSensitivityNumber == -1)
                {
                    nCurrentClassSensitivityNumber = mMenuItems.Count;
                }

                // Add normal classification buttons
                for (int i = 0; i < mMenuItems.Count; i++)
                {
                    ADXRibbonButton adxRibbonButtonInspector = new AddinExpress.MSO.ADXRibbonButton(components);
                    adxRibbonButtonInspector.Caption = mMenuItems[i];
                    // The Id comes from the loop index, so four labels give "Inspector1_0" to
                    // "Inspector1_3", and the separator below takes "Inspector1_4".
                    adxRibbonButtonInspector.Id = "Inspector1_" + i.ToString();
                    adxRibbonButtonInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead |
                                                       AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;

                    // Only the button whose index equals the current label's position gets image 0
                    // from imageList16.
                    if (nCurrentClassSensitivityNumber == i)
                    {
                        adxRibbonButtonInspector.ImageList = imageList16;
                        adxRibbonButtonInspector.Image = 0;
                    }
                    adxRibbonButtonInspector.ImageTransparentColor = System.Drawing.Color.Fuchsia;

                    // Buttons whose index exceeds the deduced attachment index are disabled.
                    // Example with labels at indexes 0 to 3 and a deduced index of 1: buttons 0
                    // and 1 stay enabled, 2 and 3 are disabled.
                    if (i > nTotalSensitivityNumber)
                        adxRibbonButtonInspector.Enabled = false;

                    // Every button shares one click handler, which tells them apart only by
                    // Caption and Tag.
                    adxRibbonButtonInspector.OnClick += new ADXRibbonOnAction_EventHandler(menuInspectorButton_OnClick);
                    e.AddControl(adxRibbonButtonInspector);
                }
                // The remove entry appears only when the item's label was found in mMenuItems and
                // the attachment deduction gave no index inside the list. Without a classification
                // the current index is Count, so no remove entry is added.
                if (nCurrentClassSensitivityNumber != mMenuItems.Count && nTotalSensitivityNumber == mMenuItems.Count)
                {
                    ADXRibbonMenuSeparator adxSeparator = new AddinExpress.MSO.ADXRibbonMenuSeparator(components);
                    adxSeparator.Caption = "";
                    adxSeparator.Id = "Inspector1_" + mMenuItems.Count.ToString();
                    e.AddControl(adxSeparator);

                    // Runs before the localized remove caption is read from mLangStrings.
                    DefineLanguage();

                    ADXRibbonButton adxButtonRemoveClass = new AddinExpress.MSO.ADXRibbonButton(components);
                    adxButtonRemoveClass.Caption = mLangStrings.GetRibbonMenuButtonRemove();
                    // Tag -1 is the value the click handler checks to clear the classification
                    // instead of setting one.
                    adxButtonRemoveClass.Tag = -1;
                    adxButtonRemoveClass.Id = "Inspector2_" + mMenuItems.Count.ToString();
                    adxButtonRemoveClass.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead |
                                                   AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose;

                    adxButtonRemoveClass.OnClick += new ADXRibbonOnAction_EventHandler(menuInspectorButton_OnClick);
                    e.AddControl(adxButtonRemoveClass);
                }
            }
        }

        /// <summary>
        /// Applies the clicked menu entry to the item in the active inspector. Tag -1 clears the
        /// classification; any other tag stores the button caption as the label value under the
        /// configured main label name. The pane is refreshed, and then the menu caption is changed.
        /// </summary>
        private void menuInspectorButton_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            ADXRibbonButton ribButton = sender as ADXRibbonButton;
            if (ribButton == null)
                return;
            // The caption is both the label value to store and the new menu caption set at the end
            // of this method.
            string label_value = ribButton.Caption;
            object item = null;
            Inspector inspector = null;
            try
            {
                inspector = OutlookApp.ActiveInspector();
                if (inspector != null)
                {
                    item = inspector.CurrentItem;
                    if (item != null)
                    {
                        if (item is MailItem || item is MeetingItem || item is AppointmentItem)
                        {
                            // The remove path clears the item's classification, resets the menu
                            // caption to mDefaultMenuCaption and shows the pane with no data.
                            if ((int)ribButton.Tag == -1)
                            {
                                SetClassification(item, null);
                                label_value = mDefaultMenuCaption;
                                ShowInspectorForm(null);
                            }
                            else
                            {
                                // The label name comes from the shared configuration under
                                // mSettingsLock, and the label value is the clicked caption.
                                ClassificationData newSensData = new ClassificationData();
                                // get localized MainLabelName
                                lock (mSettingsLock)
                                {
                                    newSensData.labelName = mClassificationCfg.mainLabelName;
                                }
                                newSensData.labelValue = label_value;
                                SetClassification(item, newSensData);
                                ShowInspectorForm(newSensData);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "menuInspectorButton_OnClick: " + ex.Message);
            }
            finally
            {
                if (item != null) Marshal.ReleaseComObject(item);
                if (inspector != null) Marshal.ReleaseComObject(inspector);
            }

            // This runs after the finally block, so the caption changes even when there was no
            // inspector or an exception was logged.
            this.adxRibbonMenuInspector.Caption = label_value;
        }

        private void adxRibbonGroupInspectorAppointment_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
        }

        /// <summary>
        /// Answers ribbon property queries for the appointment menu. A Caption request returns the
        /// active item's label, or mDefaultMenuCaption, and refreshes the pane as a side effect. An
        /// Enabled request returns whether the menu may be used for the current item. Other
        /// property types are only logged.
        /// </summary>
        private void adxRibbonMenuInspectorAppointment_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == AddinExpress.MSO.ADXRibbonControlPropertyType.adxCaption)
            {
                WriteLog(LogLevel.DEBUG, "RibbonMenuInspectorAppointment_PropertyChanging-Caption");

                ClassificationData classData = GetActiveInspectorAttribute();

                // Only a classification with a non-empty label value is shown; otherwise the pane
                // is cleared and the default caption is returned.
                if (classData != null && classData.labelValue.Length > 0)
                {
                    ShowInspectorForm(classData); // update form value
                    e.Value = classData.labelValue;
                }
                else
                {
                    ShowInspectorForm(null); // update form value
                    e.Value = mDefaultMenuCaption;
                }
            }
            else if (e.PropertyType == AddinExpress.MSO.ADXRibbonControlPropertyType.adxEnabled)
            {
                WriteLog(LogLevel.DEBUG, "RibbonMenuInspectorAppointment_PropertyChanging-Enabled");

                object item = null;
                Inspector inspector = null;
                try
                {
                    // With no active inspector, e.Value is left as it was, and an exception also
                    // leaves it unchanged.
                    inspector = OutlookApp.ActiveInspector();
                    if (inspector != null)
                    {
                        item = inspector.CurrentItem;
                        if (item is AppointmentItem)
                        {
                            OlMeetingStatus meetStatus = (item as AppointmentItem).MeetingStatus;
                            // Only meetings and cancelled meetings enable the menu. For example, a
                            // plain appointment with olNonMeeting status gets false.
                            if (meetStatus == OlMeetingStatus.olMeeting ||
                                meetStatus == OlMeetingStatus.olMeetingCanceled)
                            {
                                e.Value = true;
                            }
                            else
                            {
                                e.Value = false;
                            }
                        }
                        else
                        {
                            // Any item that is not an appointment, including a null CurrentItem,
                            // enables the menu.
                            e.Value = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, "RibbonMenuInspectorAppointment_PropertyChanging-Enabled: " + ex.Message);
                }
                finally
                {
                    if (item != null) Marshal.ReleaseComObject(item);
                    if (inspector != null) Marshal.ReleaseComObject(inspector);
                }
            }
            else
                WriteLog(LogLevel.DEBUG, "RibbonMenuInspectorAppointment_PropertyChanging: PropertyType = " + e.PropertyType.ToString());
        }

        /// <summary>
        /// Builds the appointment inspector's classification menu with the same rules as the mail
        /// menu above. It uses the "Inspector2_" Id prefix, the appointment ribbon and its own
        /// click handler.
        /// </summary>
        private void adxRibbonMenuInspectorAppointment_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
        {
            ClassificationData mailClass = null;
            List<AttachmentInfo> attachInfo = null;
            object item = null;
            Inspector inspector = null;
            try
            {
                inspector = OutlookApp.ActiveInspector();
                if (inspector != null)
                {
                    item = inspector.CurrentItem;
                    if (item != null)
                    {
                        if (item is MailItem || item is MeetingItem || item is AppointmentItem)
                        {
                            mailClass = GetClassification(item);
                            // we get it as property, because if this is a sent meeting invitation on exchange account then 
                            // this array should have been stored already just after sending event of the invitation
                            attachInfo = GetAttachmentsInfoAsProperty(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The menu below is still built after a logged failure, using whatever values were
                // read before it.
                WriteLog(LogLevel.EXCEPTION, "MenuInspectorAppointment_OnCreate: " + ex.Message);
            }
            finally
            {
                if (item != null) Marshal.ReleaseComObject(item);
                if (inspector != null) Marshal.ReleaseComObject(inspector);
            }

            e.Clear();
            lock (mSettingsLock)
            {
                int nTotalSensitivityNumber = -1;
                int nCurrentClassSensitivityNumber = -1;

                if (mailClass != null)
                {
                    nTotalSensitivityNumber = DeduceAttachmentsClassificationIndex(attachInfo, mMenuItems);
                    nCurrentClassSensitivityNumber = mMenuItems.IndexOf(mailClass.labelValue);
                }
                if (nTotalSensitivityNumber == -1)
                {
                    nTotalSensitivityNumber = mMenuItems.Count;
                }
                if (nCurrentClassSensitivityNumber == -1)
                {
                    nCurrentClassSensitivityNumber = mMenuItems.Count;
                }

                // Add normal classification buttons
                for (int i = 0; i < mMenuItems.Count; i++)
                {
                    ADXRibbonButton adxRibbonButtonInspector = new AddinExpress.MSO.ADXRibbonButton(components);
                    adxRibbonButtonInspector.Caption = mMenuItems[i];
                    // For four labels the buttons get "Inspector2_0" to "Inspector2_3", and the
                    // separator takes "Inspector2_4".
                    adxRibbonButtonInspector.Id = "Inspector2_" + i.ToString();
                    adxRibbonButtonInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;

                    if (nCurrentClassSensitivityNumber == i)
                    {
                        adxRibbonButtonInspector.ImageList = imageList16;
                        adxRibbonButtonInspector.Image = 0;
                    }
                    adxRibbonButtonInspector.ImageTransparentColor = System.Drawing.Color.Fuchsia;

                    if (i > nTotalSensitivityNumber)
                        adxRibbonButtonInspector.Enabled = false;

                    adxRibbonButtonInspector.OnClick += new ADXRibbonOnAction_EventHandler(menuInspectorButtonAppointment_OnClick);
                    e.AddControl(adxRibbonButtonInspector);
                }
                if (nCurrentClassSensitivityNumber != mMenuItems.Count && nTotalSensitivityNumber == mMenuItems.Count)
                {
                    ADXRibbonMenuSeparator adxSeparator = new AddinExpress.MSO.ADXRibbonMenuSeparator(components);
                    adxSeparator.Caption = "";
                    adxSeparator.Id = "Inspector2_" + mMenuItems.Count.ToString();
                    e.AddControl(adxSeparator);

                    DefineLanguage();

                    ADXRibbonButton adxButtonRemoveClass = new AddinExpress.MSO.ADXRibbonButton(components);
                    adxButtonRemoveClass.Caption = mLangStrings.GetRibbonMenuButtonRemove();
                    adxButtonRemoveClass.Tag = -1;
                    // The "1" is appended as text. With four labels this Id is "Inspector2_41",
                    // which keeps it apart from the separator's "Inspector2_4".
                    adxButtonRemoveClass.Id = "Inspector2_" + mMenuItems.Count.ToString() + 1.ToString();
                    adxButtonRemoveClass.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;

                    adxButtonRemoveClass.OnClick += new ADXRibbonOnAction_EventHandler(menuInspectorButtonAppointment_OnClick);
                    e.AddControl(adxButtonRemoveClass);
                }
            }
        }

        /// <summary>
        /// Same flow as menuInspectorButton_OnClick, but for the appointment menu. Its final
        /// caption update targets adxRibbonMenuInspectorAppointment.
        /// </summary>
        private void menuInspectorButtonAppointment_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            ADXRibbonButton ribButton = sender as ADXRibbonButton;
            if (ribButton == null)
                return;
            string label_value = ribButton.Caption;
            object item = null;
            Inspector inspector = null;
            try
            {
                inspector = OutlookApp.ActiveInspector();
                if (inspector != null)
                {
                    item = inspector.CurrentItem;
                    if (item != null)
                    {
                        if (item is MailItem || item is MeetingItem || item is AppointmentItem)
                        {
                            // Tag -1 marks the remove button built in
                            // adxRibbonMenuInspectorAppointment_OnCreate.
                            if ((int)ribButton.Tag == -1)
                            {
                                SetClassification(item, null);
                                label_value = mDefaultMenuCaption;
                                ShowInspectorForm(null);
                            }
                            else
                            {
                                ClassificationData newSensData = new ClassificationData();
                                // get localized MainLabelName
                                lock (mSettingsLock)
                                {
                                    newSensData.labelName = mClassificationCfg.mainLabelName;
                                }
                                newSensData.labelValue = label_value;
                                SetClassification(item, newSensData);
                                ShowInspectorForm(newSensData);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "menuInspectorButtonAppointment_OnClick: " + ex.Message);
            }
            finally
            {
                if (item != null) Marshal.ReleaseComObject(item);
                if (inspector != null) Marshal.ReleaseComObject(inspector);
            }

            // Set after the finally block, so the appointment menu caption changes even if writing
            // to the item failed.
            this.adxRibbonMenuInspectorAppointment.Caption = label_value;
        }

        /// <summary>
        /// Writes the full body text of a mail to the debug log through the Word editor of its
        /// inspector.
        /// </summary>
        private void LogBody(MailItem mail)
        {
            Inspector inspector = null;
            Microsoft.Office.Interop.Word.Document wordEditor = null;
            Microsoft.Office.Interop.Word.Selection selection = null;
            Microsoft.Office.Interop.Word.Application word = null;
            try
            {
                // Display opens the mail in an inspector window, and GetInspector and WordEditor
                // are then read from that window.
                mail.Display();
                inspector = mail.GetInspector;
                wordEditor = inspector.WordEditor as Microsoft.Office.Interop.Word.Document;
                // Selecting the document selects its whole content, so selection.Text holds the
                // entire body. Collapse then turns the selection back into a single insertion
                // point.
                wordEditor.Select();
                word = wordEditor.Application;
                selection = word.Selection;
                WriteLog(LogLevel.DEBUG, "LogBody: '" + selection.Text + "'");
                selection.Collapse();
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "LogBody: " + ex.Message);
            }
            finally
            {
                // The Word and Outlook COM objects are released in the reverse order they were
                // obtained.
                if (selection != null) Marshal.ReleaseComObject(selection);
                if (word != null) Marshal.ReleaseComObject(word);
                if (wordEditor != null) Marshal.ReleaseComObject(wordEditor as Microsoft.Office.Interop.Word.Document);
                if (inspector != null) Marshal.ReleaseComObject(inspector);
            }
        }

        /// <summary>
        /// Shows, updates or hides the inspector pane for the current window. HideForm() forces the
        /// pane hidden. A classification with a non-empty name and value refreshes a visible pane
        /// or makes a hidden one visible. Otherwise the pane is shown empty unless
        /// hideIfEmptyAttribute asks for it to be hidden.
        /// </summary>
        internal void ShowInspectorForm(ClassificationData classData, bool hideIfEmptyAttribute = false)
        {
            Pane currentPane = null;
            try
            {
                // Failures in GetCurrentForm are ignored, and a form that is not a Pane also ends
                // up null, so the method returns early.
                currentPane = adxOlFormsCollectionItem1.GetCurrentForm() as Pane;
            }
            catch { }

            if (currentPane == null)
            {
                WriteLog(LogLevel.DEBUG, "ShowInspectorForm: olForm is null");
                return;
            }

            try
            {
                if (!HideForm())
                {
                    if ((classData != null) && (classData.labelName.Length > 0) && (classData.labelValue.Length > 0))
                    {
                        // Update is only called on a pane that is already visible. A hidden pane
                        // is just made visible on this path, without an Update call here.
                        if (currentPane.Visible)
                        {
                            currentPane.Update(classData);
                        }
                        else
                        {
                            currentPane.Visible = true;
                        }
                    }
                    else if (!hideIfEmptyAttribute)
                    {
                        if (currentPane.Visible)
                        {
                            currentPane.Update(null);
                        }
                        else
                        {
                            currentPane.Visible = true;
                        }
                    }
                    else
                    {
                        // Reached only when the classification is missing or empty and the caller
                        // passed hideIfEmptyAttribute = true.
                        currentPane.Visible = false;
                    }
                }
                else
                {
                    currentPane.Visible = false;
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ShowInspectorForm-2: " + ex.Message);
            }
        }

        /// <summary>
        /// Prepares the classification of a newly opened inspector's item. A new appointment takes
        /// the label of the mail selected in the explorer or open in the active inspector,
        /// depending on which ReplyWithMeeting flag is set. An unsent meeting item takes the label
        /// from the source meeting, its associated appointment or its own attachments.
        /// </summary>
        private void adxOutlookAppEvents1_NewInspector(object sender, object inspector, string folderName)
        {
            // Nothing is done while the ItemSend handler is running, so inspectors opened during
            // sending are left untouched.
            if (mItemSendEventIsRunning)
            {
                WriteLog(LogLevel.DEBUG, "NewInspector: ItemSend event is running, returning");
                return;
            }

            WriteLog(LogLevel.DEBUG, "NewInspector");

            object item = null;
            try
            {
                item = (inspector as Inspector).CurrentItem;
                if (item == null)
                {
                    WriteLog(LogLevel.DEBUG, "NewInspector: *** object item is null ***");
                    return;
                }

                if (item is AppointmentItem)
                {
                    // if this inspector was caused by pressing the ReplyWithMeeting button on either explorer or inspector,
                    // then we do a copy of the original item's classification to the newly opened inspector

                    if (mPressedButtonReplyWithMeetingOnExplorer)
                    {
                        // The flag is cleared before anything is read, so only this one inspector
                        // uses it even if the reads below fail.
                        mPressedButtonReplyWithMeetingOnExplorer = false;
                        Explorer mExp = null;
                        Selection mExpSel = null;
                        object mExpItem = null;
                        try
                        {
                            mExp = OutlookApp.ActiveExplorer();
                            if (mExp != null)
                            {
                                mExpSel = mExp.Selection;
                                // The label is copied only when exactly one item is selected.
                                // Selection is 1-based, so [1] is that item.
                                if (mExpSel.Count == 1)
                                {
                                    mExpItem = mExpSel[1];
                                    if (mExpItem is MailItem)
                                    {
                                        ClassificationData classData = null;
                                        // A sent mail's label is read from its internet header; an
                                        // unsent mail's label is read with GetClassification.
                                        if ((mExpItem as MailItem).Sent)
                                        {
                                            classData = GetClassificationAsInternetHeader(mExpItem);
                                        }
                                        else
                                        {
                                            classData = GetClassification(mExpItem);
                                        }

                                        if (classData != null)
                                        {
                                            SetClassification(item, classData);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WriteLog(LogLevel.EXCEPTION, "NewInspector(1): " + ex.Message);
                        }
                        finally
                        {
                            if (mExpItem != null) Marshal.ReleaseComObject(mExpItem);
                            if (mExpSel != null) Marshal.ReleaseComObject(mExpSel);
                            if (mExp != null) Marshal.ReleaseComObject(mExp);
                        }
                    }
                    else if (mPressedButtonReplyWithMeetingOnInspector)
                    {
                        mPressedButtonReplyWithMeetingOnInspector = false;
                        Inspector mInsp = null;
                        object mInspItem = null;
                        try
                        {
                            // The label source is whatever ActiveInspector returns at this moment,
                            // and only a mail item there yields a classification.
                            mInsp = OutlookApp.ActiveInspector();
                            if (mInsp != null)
                            {
                                mInspItem = mInsp.CurrentItem;
                                if (mInspItem != null)
                                {
                                    ClassificationData classData = null;
                                    if (mInspItem is MailItem)
                                    {
                                        if ((mInspItem as MailItem).Sent)
                                        {
                                            classData = GetClassificationAsInternetHeader(mInspItem);
                                        }
                                        else
                                        {
                                            classData = GetClassification(mInspItem);
                                        }
                                    }

                                    if (classData != null)
                                    {
                                        SetClassification(item, classData);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WriteLog(LogLevel.EXCEPTION, "NewInspector(2): " + ex.Message);
                        }
                        finally
                        {
                            if (mInspItem != null) Marshal.ReleaseComObject(mInspItem);
                            if (mInsp != null) Marshal.ReleaseComObject(mInsp);
                        }
                    }
                }
                else if (item is MeetingItem)
                {
                    // Only unsent meeting items get a classification here; sent ones take the else
                    // branch at the end.
                    if (!(item as MeetingItem).Sent)
                    {
                        WriteLog(LogLevel.INFO, "NewInspector: ATTENTION! Unsent MeetingItem!");

                        // if this inspector was caused by pressing the ResponseInvitation-TENTATIVELY button on either 
                        // explorer or inspector, then we do a copy of the original item's classification to the associated appointment's inspector form

                        ClassificationData classData = null;

                        // Edit-response path from the explorer: the selected meeting's label is
                        // read, written into its associated appointment, and also applied to the
                        // new item at the end.
                        if (mPressedButtonInvitationEditResponseOnExplorer)
                        {
                            mPressedButtonInvitationEditResponseOnExplorer = false;
                            Explorer mExp = null;
                            Selection mExpSel = null;
                            object mExpItem = null;
                            try
                            {
                                mExp = OutlookApp.ActiveExplorer();
                                if (mExp != null)
                                {
                                    mExpSel = mExp.Selection;
                                    if (mExpSel.Count == 1)
                                    {
                                        mExpItem = mExpSel[1];
                                        if (mExpItem is MeetingItem) // same as mExpItem.messageclass: ="IPM.Schedule.Meeting.Request"
                                        {
                                            if ((mExpItem as MeetingItem).Sent)
                                            {
                                                classData = GetClassificationAsInternetHeader(mExpItem);
                                            }
                                            else
                                            {
                                                classData = GetClassification(mExpItem);
                                            }

                                            if (classData != null)
                                            {
                                                MeetingItem mtgItem = mExpItem as MeetingItem;
                                                AppointmentItem appItem = null;
                                                try
                                                {
                                                    // The associated appointment is only written and
                                                    // saved when it has no classification yet, so an
                                                    // existing label is never replaced. Failures here
                                                    // are ignored.
                                                    appItem = mtgItem.GetAssociatedAppointment(false);
                                                    if (appItem != null && GetClassification(appItem) == null)
                                                    {
                                                        SetClassification(appItem, classData);
                                                        appItem.Save();
                                                    }
                                                }
                                                catch (Exception) { }
                                                finally { if (appItem != null) Marshal.ReleaseComObject(appItem); }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                WriteLog(LogLevel.EXCEPTION, "NewInspector(3): " + ex.Message);
                            }
                            finally
                            {
                                if (mExpItem != null) Marshal.ReleaseComObject(mExpItem);
                                if (mExpSel != null) Marshal.ReleaseComObject(mExpSel);
                                if (mExp != null) Marshal.ReleaseComObject(mExp);
                            }
                        }
                        else if (mPressedButtonInvitationEditResponseOnInspector)
                        {
                            // The flag is cleared first, so a later inspector does not reuse this
                            // response path.
                            mPressedButtonInvitationEditResponseOnInspector = false;
                            Inspector mInsp = null;
                            object mInspItem = null;
                            try
                            {
                                mInsp = OutlookApp.ActiveInspector();
                                if (mInsp != null)
                                {
                                    mInspItem = mInsp.CurrentItem;
                                    // Only a meeting item in the active inspector supplies
                                    // classData; otherwise it stays null and the item is left
                                    // unchanged.
                                    if (mInspItem != null && mInspItem is MeetingItem)
                                    {
                                        if ((mInspItem as MeetingItem).Sent)
                                        {
                                            classData = GetClassificationAsInternetHeader(mInspItem);
                                        }
                                        else
                                        {
                                            classData = GetClassification(mInspItem);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                WriteLog(LogLevel.EXCEPTION, "NewInspector(4): " + ex.Message);
                            }
                            finally
                            {
                                if (mInspItem != null) Marshal.ReleaseComObject(mInspItem);
                                if (mInsp != null) Marshal.ReleaseComObject(mInsp);
                            }
                        }
                        else
                        {
                            // Default path: the label comes from the associated appointment. The
                            // stored attachment info is then brought up to date and may raise the
                            // label.
                            bool bInterpretedClassificationIfAny = false;
                            AppointmentItem appItem3 = null;
                            try
                            {
                                appItem3 = (item as MeetingItem).GetAssociatedAppointment(false);
                                classData = GetClassification(appItem3);
                            }
                            catch (Exception ex)
                            {
                                // A failure of GetAssociatedAppointment or GetClassification sets
                                // this flag, so the item's own classification is used instead.
                                bInterpretedClassificationIfAny = true;
                                WriteLog(LogLevel.EXCEPTION, "NewInspector(5): " + ex.Message);
                            }
                            finally { if (appItem3 != null) Marshal.ReleaseComObject(appItem3); }
                            // we might have an error if this is an "Attendee's" just opened (unsent) meetingItem's inspector, 
                            // where .GetAssociatedAppointment method is not available, 
                            // that is this is meetingItem.MessageClass: ="IPM.Schedule.Meeting.Request",
                            // in which case the classification of the item itself is used
                            if (bInterpretedClassificationIfAny)
                            {
                                classData = GetClassification(item);
                            }

                            // deduce the item's new classification in case the attachments propagate a higher classification
                            List<AttachmentInfo> attachInfo = GetAttachmentsInfoAsProperty(item);
                            // The attachment list is stored back and a label is deduced only when
                            // UpdateAttachmentInfoList returns true.
                            if (UpdateAttachmentInfoList(item, ref attachInfo, null))
                            {
                                SetAttachmentsInfoAsProperty(item, attachInfo);
                                string sItemClassification = string.Empty;
                                if (classData != null)
                                {
                                    sItemClassification = classData.labelValue;
                                }
                                // The item's label and the attachment info give the deduced label.
                                // For example, an item labelled "Internal" and a result of
                                // "Confidential" create a new ClassificationData with the main
                                // label name. An empty result or the same label keeps classData as
                                // it was.
                                string newClassification = DeduceClassification(sItemClassification, attachInfo);
                                if (newClassification.Length > 0 && sItemClassification != newClassification)
                                {
                                    classData = new ClassificationData();
                                    lock (mSettingsLock)
                                    {
                                        classData.labelName = mClassificationCfg.mainLabelName;
                                    }
                                    classData.labelValue = newClassification;
                                }
                            }
                        }

                        // Whichever path above produced classData is written to the new item; null
                        // leaves the item unchanged.
                        if (classData != null)
                        {
                            SetClassification(item, classData);
                        }
                    }
                    else
                    {
                        // For a sent meeting item, the associated appointment is only fetched and
                        // released; nothing is read from it or written to it.
                        AppointmentItem appItem3 = null;
                        appItem3 = (item as MeetingItem).GetAssociatedAppointment(false);
                        if (appItem3 != null) Marshal.ReleaseComObject(appItem3);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "NewInspector: " + ex.Message);
            }
            finally
            {
                // Only the item taken from CurrentItem is released here; the inspector passed in
                // as a parameter is not released in this method.
                if (item != null) Marshal.ReleaseComObject(item);
            }
        }
    }
}

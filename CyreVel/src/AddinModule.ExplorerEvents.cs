/*
 * Keeps a classification pane and the explorer ribbon in step with whatever Outlook item the user
 * is looking at. It does this from explorer selection, activation, inline-response and
 * ribbon-property events. Each handler takes the single selected or inline item and reads its
 * classification. Sent mail and meetings are read through GetClassificationAsInternetHeader, and
 * unsent ones or appointments through GetClassification. The result goes to ShowExplorerForm,
 * which chooses whether the pane is updated, shown or hidden. Sent items, appointments and inline
 * responses are also connected to the shared mExplorerItemEvents. A safeRelease flag in each
 * handler keeps such an item from being released in the finally block. currentEntryId remembers
 * the last item handled so that selecting it again does no work. ExplorerActivate defers plain
 * selections to ProcessExplorerActivate through mExplorerActivateTimer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Extensibility;
using Outlook = Microsoft.Office.Interop.Outlook;
using Word = Microsoft.Office.Interop.Word;
using AddinExpress.Extensions;
using AddinExpress.OL;
using AddinExpress.OL.Rules;
using AddinExpress.MSO;

namespace CyreVel
{
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Handles a change of selection in an explorer. A single mail, meeting or appointment item
        /// has its classification read and shown. Any other selection clears currentEntryId and
        /// hides the pane. The early returns inside the try still pass through the finally block,
        /// so the selected item and the selection are released on those paths too.
        /// </summary>
        private void adxOutlookAppEvents1_ExplorerSelectionChange(object sender, object explorer)
        {
            WriteLog(LogLevel.DEBUG, "ExplorerSelectionChange");
            // Both edit-response flags are cleared on every selection change, before any check
            // that could return early.
            mPressedButtonInvitationEditResponseOnExplorer = false;
            mPressedButtonInvitationEditResponseOnInspector = false;

            // The event hands the explorer over as a plain object. Anything that is not an
            // Explorer makes the handler return without touching the pane or currentEntryId.
            Outlook.Explorer activeExplorer = explorer as Outlook.Explorer;
            if (activeExplorer == null)
                return;

            // safeRelease starts true and is set to false only once selectItem has been handed to
            // mExplorerItemEvents.ConnectTo. After that the finally block leaves the connected
            // item alone.
            Outlook.Selection selection = null;
            object selectItem = null;
            bool safeRelease = true;
            try
            {
                selection = activeExplorer.Selection;
                // Only a one-item selection is handled. Zero or several items go to the else
                // branch, which clears currentEntryId and hides the pane.
                if (selection.Count == 1)
                {
                    // Outlook collections are 1-based, so index 1 is the only item of a one-item
                    // selection.
                    selectItem = selection[1];
                    if (selectItem is Outlook.MailItem)
                    {
                        Outlook.MailItem activeItem = selectItem as Outlook.MailItem;
                        // A submitted mail is waiting to be sent. Its classification is not read.
                        // The pane is hidden and currentEntryId is cleared, so the same item is
                        // read again once it is no longer submitted.
                        if (activeItem.Submitted)
                        {
                            currentEntryId = string.Empty;
                            ShowExplorerForm(null, true);
                            WriteLog(LogLevel.DEBUG, "ExplorerSelectionChange: a submitted MailItem, skipping.");
                            return;
                        }

                        // Selecting the item already recorded in currentEntryId does nothing but
                        // log. For example, selecting mail A, then A again, reads A once.
                        // Selecting A, then an empty selection, then A reads it twice, because the
                        // empty selection clears currentEntryId.
                        if (currentEntryId != activeItem.EntryID)
                        {
                            if (activeItem.Sent)
                            {
                                // A sent mail takes its classification from the internet headers
                                // and passes true, so the pane is hidden when no classification is
                                // found.
                                ClassificationData classData = GetClassificationAsInternetHeader(activeItem);
                                if ((mLogLevel & LogLevel.DEBUG) != 0)
                                {
                                    string methodName = "ExplorerSelectionChange: ";
                                    try { WriteLog(LogLevel.DEBUG, "              MailItem, Sent, EntryID = " + activeItem.EntryID); }
                                    catch (Exception ex) { WriteLog(LogLevel.EXCEPTION, methodName + ex.Message); }
                                    try { WriteLog(LogLevel.DEBUG, "              Subject = " + activeItem.Subject); }
                                    catch (Exception ex) { WriteLog(LogLevel.EXCEPTION, methodName + ex.Message); }
                                    if (classData != null)
                                        WriteLog(LogLevel.DEBUG, "              Classification: " + classData.labelName + "="  + classData.labelValue);
                                }

                                // Only one item is watched at a time. Any earlier connection is
                                // removed before the new item is connected, and the item is then
                                // kept out of the release in finally.
                                ShowExplorerForm(classData, true);
                                if (mExplorerItemEvents.IsConnected)
                                    mExplorerItemEvents.RemoveConnection();
                                mExplorerItemEvents.ConnectTo(selectItem, true);
                                safeRelease = false;
                            }
                            else
                            {
                                // An unsent mail is read through GetClassification and passes
                                // false, so the pane stays visible even when the item has no
                                // classification yet.
                                ClassificationData classData = GetClassification(activeItem);
                                if ((mLogLevel & LogLevel.DEBUG) != 0)
                                {
                                    string methodName = "ExplorerSelectionChange: ";
                                    try { WriteLog(LogLevel.DEBUG, "              MailItem, Unsent!, EntryID = " + activeItem.EntryID); }
                                    catch (Exception ex) { WriteLog(LogLevel.EXCEPTION, methodName + ex.Message); }
                                    try { WriteLog(LogLevel.DEBUG, "              Subject = " + activeItem.Subject); }
                                    catch (Exception ex) { WriteLog(LogLevel.EXCEPTION, methodName + ex.Message); }
                                    if (classData != null)
                                        WriteLog(LogLevel.DEBUG, "              Classification: " + classData.labelName + "="  + classData.labelValue);
                                }

                                ShowExplorerForm(classData, false);
                            }
                            // currentEntryId is written only after the classification has been
                            // read and shown. If an exception is thrown before this point, the old
                            // value remains and the next selection of this item is processed
                            // again.
                            currentEntryId = activeItem.EntryID;
                        }
                        else
                        { WriteLog(LogLevel.DEBUG, "              EntryID - the same"); }
                    }
                    else if (selectItem is Outlook.MeetingItem)
                    {
                        Outlook.MeetingItem activeItem = selectItem as Outlook.MeetingItem;
                        // For meetings the Outbox is detected from the explorer's current folder
                        // rather than from the Submitted flag used for mail. Meetings there get
                        // the same hide-and-clear handling as submitted mail.
                        if (IsOutboxCurrentFolder(activeExplorer))
                        {
                            currentEntryId = string.Empty;
                            ShowExplorerForm(null, true);
                            WriteLog(LogLevel.DEBUG, "ExplorerSelectionChange: a MeetingItem in Outbox, skipping.");
                            return;
                        }

                        if (currentEntryId != activeItem.EntryID)
                        {
                            // A sent meeting follows the sent-mail path. It then also tries to
                            // copy its classification to the appointment on the calendar.
                            if (activeItem.Sent)
                            {
                                ClassificationData classData = GetClassificationAsInternetHeader(activeItem);
                                if ((mLogLevel & LogLevel.DEBUG) != 0)
                                {
                                    string methodName = "ExplorerSelectionChange: ";
                                    try { WriteLog(LogLevel.DEBUG, "              MeetingItem, Sent, EntryID = " + activeItem.EntryID); }
                                    catch (Exception ex) { WriteLog(LogLevel.EXCEPTION, methodName + ex.Message); }
                                    try { WriteLog(LogLevel.DEBUG, "              Subject = " + activeItem.Subject); }
                                    catch (Exception ex) { WriteLog(LogLevel.EXCEPTION, methodName + ex.Message); }
                                    if (classData != null)
                                        WriteLog(LogLevel.DEBUG, "              Classification: " + classData.labelName + "="  + classData.labelValue);
                                }

                                ShowExplorerForm(classData, true);
                                if (mExplorerItemEvents.IsConnected)
                                    mExplorerItemEvents.RemoveConnection();
                                mExplorerItemEvents.ConnectTo(selectItem, true);
                                safeRelease = false;
                                // Try to synchronize classification from a meeting to an associated appointment
                                TryCopyClassificationFromMeetingToAssociatedAppointment(selectItem as Outlook.MeetingItem, classData);
                            }
                            else
                            {
                                ClassificationData classData = GetClassification(activeItem);
                                if ((mLogLevel & LogLevel.DEBUG) != 0)
                                {
                                    string methodName = "ExplorerSelectionChange: ";
                                    try { WriteLog(LogLevel.DEBUG, "              MeetingItem, Unsent, EntryID = " + activeItem.EntryID); }
                                    catch (Exception ex) { WriteLog(LogLevel.EXCEPTION, methodName + ex.Message); }
                                    try { WriteLog(LogLevel.DEBUG, "              Subject = " + activeItem.Subject); }
                                    catch (Exception ex) { WriteLog(LogLevel.EXCEPTION, methodName + ex.Message); }
                                    if (classData != null)
                                        WriteLog(LogLevel.DEBUG, "              Classification: " + classData.labelName + "="  + classData.labelValue);
                                }

                                ShowExplorerForm(classData, false);
                            }
                            currentEntryId = activeItem.EntryID;
                        }
                        else
                        { WriteLog(LogLevel.DEBUG, "              EntryID - the same"); }
                    }
                    else if (selectItem is Outlook.AppointmentItem)
                    {
                        Outlook.AppointmentItem activeItem = selectItem as Outlook.AppointmentItem;
                        // Appointments are always connected to mExplorerItemEvents, sent or not,
                        // and always pass true, so the pane is hidden when they carry no
                        // classification.
                        if (currentEntryId != activeItem.EntryID)
                        {
                            ClassificationData classData = GetClassification(activeItem);
                            ShowExplorerForm(classData, true);
                            if (mExplorerItemEvents.IsConnected)
                                mExplorerItemEvents.RemoveConnection();
                            mExplorerItemEvents.ConnectTo(selectItem, true);
                            safeRelease = false;
                            currentEntryId = activeItem.EntryID;
                            
                            // mAppointmentItemsEvents is moved to the appointment's Parent, the
                            // folder holding it. Like mExplorerItemEvents, it follows only one
                            // target at a time.
                            if (mAppointmentItemsEvents.IsConnected)
                                mAppointmentItemsEvents.RemoveConnection();
                            mAppointmentItemsEvents.ConnectTo(activeItem.Parent, true);
                        }
                        else
                        { WriteLog(LogLevel.DEBUG, "              EntryID - the same"); }
                    }
                    else
                    {
                        // Items other than mail, meetings and appointments clear currentEntryId
                        // and hide the pane.
                        currentEntryId = string.Empty;
                        ShowExplorerForm(null, true);
                        WriteLog(LogLevel.DEBUG, "              unsupported item");
                    }
                }
                else
                {
                    currentEntryId = string.Empty;
                    ShowExplorerForm(null, true);
                    WriteLog(LogLevel.DEBUG, "              selection.Count = " + selection.Count);
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are only logged. Anything the try block did before the failure, such
                // as a new event connection, is kept.
                WriteLog(LogLevel.EXCEPTION, "ExplorerSelectionChange: " + ex.Message);
            }
            finally
            {
                // The selected item is released unless it was connected above. The selection is
                // always released because no connection keeps it.
                if (safeRelease && selectItem != null)
                    Marshal.ReleaseComObject(selectItem);
                if (selection != null)
                    Marshal.ReleaseComObject(selection);
            }
        }
        /// <summary>
        /// Handles activation of an explorer, which does nothing while mClassificationStatus is
        /// NONE. If the explorer has an active inline response, that mail is connected to
        /// mExplorerItemEvents at once. Otherwise the work is deferred by starting
        /// mExplorerActivateTimer.
        /// </summary>
        private void adxOutlookAppEvents1_ExplorerActivate(object sender, object explorer)
        {
            WriteLog(LogLevel.DEBUG, "ExplorerActivate");

            if (mClassificationStatus == CLASSIFICATION_STATUS.NONE)
                return;

            Outlook.Selection selection = null;
            object selectItem = null;
            bool safeRelease = true;
            try
            {
                // ActiveInlineResponse is read by late binding on the explorer object. Any failure
                // of that read lands in the catch below and is logged.
                selectItem = explorer.GetType().InvokeMember("ActiveInlineResponse",
  BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, explorer, null);
                if (selectItem != null)
                {
                    if (selectItem is Outlook.MailItem)
                    {
                        WriteLog(LogLevel.DEBUG, "ExplorerActivate-ActiveInlineResponse: Subject: " + (selectItem as Outlook.MailItem).Subject);

                        // The inline-response mail replaces whatever item mExplorerItemEvents was
                        // connected to before.
                        if (mExplorerItemEvents.IsConnected)
                            mExplorerItemEvents.RemoveConnection();
                        mExplorerItemEvents.ConnectTo(selectItem, true);
                        safeRelease = false;
                    }
                    // The ribbon tab is invalidated whenever an inline response exists, whether or
                    // not it is a MailItem, so its callbacks run again. A failure here is ignored.
                    try { adxRibbonTabExplorer.Invalidate(); }
                    catch { }
                }
                else
                {
                    // Start the timer
                    mExplorerActivateTimer.Start();
                    // Nothing is read on this path. The selection is processed later by
                    // ProcessExplorerActivate, which stops mExplorerActivateTimer as its first
                    // step.
                    WriteLog(LogLevel.DEBUG, "ExplorerActivate-selection");
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ExplorerActivate: " + ex.Message);
            }
            finally
            {
                if (safeRelease && selectItem != null)
                    Marshal.ReleaseComObject(selectItem);
                if (selection != null)
                    Marshal.ReleaseComObject(selection);
            }
        }
        /// <summary>
        /// Re-reads the active explorer's selection after a deferred activation. It stops
        /// mExplorerActivateTimer first, so one start of the timer leads to one pass. Unlike the
        /// selection-change handler, it neither reads nor writes currentEntryId. A selection of
        /// other than one item leaves the pane as it is.
        /// </summary>
        private void ProcessExplorerActivate()
        {
            mExplorerActivateTimer.Stop();
            WriteLog(LogLevel.DEBUG, "ProcessExplorerActivate");

            Outlook.Explorer explorer = null;
            Outlook.Selection selection = null;
            object selectItem = null;
            bool safeRelease = true;
            try
            {
                // If there is no active explorer or no selection, the exception thrown here is
                // caught and logged below.
                explorer = OutlookApp.ActiveExplorer();

                selection = explorer.Selection;
                if (selection.Count == 1)
                {
                    selectItem = selection[1];
                    if (selectItem is Outlook.MailItem)
                    {
                        Outlook.MailItem activeItem = selectItem as Outlook.MailItem;
                        if (activeItem.Submitted)
                        {
                            // A submitted mail hides the pane. The early return still runs the
                            // finally block, which releases the item, the selection and the
                            // explorer.
                            ShowExplorerForm(null, true);
                            WriteLog(LogLevel.DEBUG, "ProcessExplorerActivate: a submitted MailItem, skipping.");
                            return;
                        }

                        // For a sent mail the item is connected before its classification is read.
                        // The order is the reverse of the selection-change handler, but the pane
                        // ends in the same state.
                        if (activeItem.Sent)
                        {
                            WriteLog(LogLevel.DEBUG, "ProcessExplorerActivate: MailItem, Sent, Subject: " + activeItem.Subject);
                            if (mExplorerItemEvents.IsConnected)
                                mExplorerItemEvents.RemoveConnection();
                            mExplorerItemEvents.ConnectTo(selectItem, true);
                            safeRelease = false;

                            ClassificationData classData = GetClassificationAsInternetHeader(activeItem);
                            ShowExplorerForm(classData, true);
                        }
                        else
                        {
                            // Unsent mail keeps the pane visible even without a classification,
                            // because false is passed.
                            ClassificationData classData = GetClassification(activeItem);
                            ShowExplorerForm(classData, false);
                        }
                    }
                    else if (selectItem is Outlook.MeetingItem)
                    {
                        Outlook.MeetingItem meeting = selectItem as Outlook.MeetingItem;
                        if (IsOutboxCurrentFolder(explorer))
                        {
                            ShowExplorerForm(null, true);
                            WriteLog(LogLevel.DEBUG, "ProcessExplorerActivate: a MeetingItem in Outbox, skipping.");
                            return;
                        }

                        // Sent and unsent meetings follow the same split as mail. No copy to the
                        // associated appointment is attempted here.
                        if (meeting.Sent)
                        {
                            WriteLog(LogLevel.DEBUG, "ProcessExplorerActivate: MeetingItem, Sent, Subject: " + meeting.Subject);
                            if (mExplorerItemEvents.IsConnected)
                                mExplorerItemEvents.RemoveConnection();
                            mExplorerItemEvents.ConnectTo(selectItem, true);
                            safeRelease = false;

                            ClassificationData classData = GetClassificationAsInternetHeader(meeting);
                            ShowExplorerForm(classData, true);
                        }
                        else
                        {
                            ClassificationData classData = GetClassification(meeting);
                            ShowExplorerForm(classData, false);
                        }
                    }
                    else if (selectItem is Outlook.AppointmentItem)
                    {
                        // The appointment branch moves only mAppointmentItemsEvents to the item's
                        // folder. It neither calls ShowExplorerForm nor connects
                        // mExplorerItemEvents.
                        Outlook.AppointmentItem activeItem = selectItem as Outlook.AppointmentItem;
                        WriteLog(LogLevel.DEBUG, "ProcessExplorerActivate: AppointmentItem, Subject: " + activeItem.Subject);

                        if (mAppointmentItemsEvents.IsConnected)
                            mAppointmentItemsEvents.RemoveConnection();
                        mAppointmentItemsEvents.ConnectTo(activeItem.Parent, true);
                    }
                    else
                        ShowExplorerForm(null, true);
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ProcessExplorerActivate: " + ex.Message);
            }
            finally
            {
                if (safeRelease && selectItem != null)
                    Marshal.ReleaseComObject(selectItem);
                if (selection != null)
                    Marshal.ReleaseComObject(selection);
                // The explorer returned by ActiveExplorer is released here as well, along with the
                // item and the selection.
                if (explorer != null)
                    Marshal.ReleaseComObject(explorer);
            }
        }
        /// <summary>
        /// Copies the meeting's classification onto the calendar appointment associated with a
        /// meeting request or cancellation. Only attendee copies are changed, never the
        /// organizer's. An unclassified appointment always receives the meeting's classification. A
        /// classified one is overwritten only when the meeting reports IsLatestVersion and the
        /// label name or value differs.
        /// </summary>
        private void TryCopyClassificationFromMeetingToAssociatedAppointment(Outlook.MeetingItem meeting, ClassificationData classData)
        {
            // If the data is present 
            // But some other data is present in the associated appointment of the MeetingItem
            // OR no data is present in the associated appointment
            // Copy to the appointment.
            
            if (classData == null)
                return;

            // Other meeting message classes, such as responses, are left alone.
            if (meeting.MessageClass == "IPM.Schedule.Meeting.Request" || meeting.MessageClass == "IPM.Schedule.Meeting.Canceled")
            {
                Outlook.AppointmentItem appointment = null;
                try
                {
                    // false asks Outlook not to add the meeting to the calendar. The appointment
                    // is only looked up, and null means there is none.
                    appointment = meeting.GetAssociatedAppointment(false);
                    // An appointment whose response status is olResponseOrganized belongs to the
                    // organizer and is never changed.
                    if (appointment != null &&  appointment.ResponseStatus != Outlook.OlResponseStatus.olResponseOrganized)
                    {
                        ClassificationData classDataA = GetClassification(appointment);
                        if (classDataA == null)
                        {
                            // The appointment is saved straight after the classification is set so
                            // the change persists.
                            SetClassification(appointment, classData);
                            appointment.Save();
                        }
                        else
                        {
                            bool isLatestVersion = false;
                            try
                            {
                                // IsLatestVersion is read by late binding. If the read fails it
                                // stays false, so an appointment that already has a classification
                                // is then left unchanged.
                                isLatestVersion = (bool)meeting.GetType().InvokeMember("IsLatestVersion", BindingFlags.Public | BindingFlags.GetProperty, null, meeting, null);
                            }
                            catch (Exception exc) { WriteLog(LogLevel.EXCEPTION, "TryCopyCFMTA: " + exc.Message); }
                            
                            // Example: the meeting carries label X=B and the appointment X=A. With
                            // IsLatestVersion true the appointment becomes X=B and is saved. With
                            // it false the appointment keeps X=A.
                            if (isLatestVersion)
                                if (!classData.labelName.Equals(classDataA.labelName) || !classData.labelValue.Equals(classDataA.labelValue))
                                {
                                    SetClassification(appointment, classData);
                                    appointment.Save();
                                }
                        }
                    }
                }
                catch (Exception) { }
                finally
                {
                    // Any exception in the lookup, compare or save is dropped silently. The
                    // appointment is released whether or not it was changed.
                    if (appointment != null)
                        Marshal.ReleaseComObject(appointment);
                }
            }
        }
        /// <summary>
        /// Handles the ribbon asking whether a hidden context-menu button should be visible. The
        /// answer is always false. The work done here is the side effect of connecting a sent item
        /// under the right-click to mExplorerItemEvents. A sent meeting also has its classification
        /// copied to its appointment.
        /// </summary>
        private void adxRibbonContextMenuHiddenButton_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == ADXRibbonControlPropertyType.Visible)
            {
                WriteLog(LogLevel.DEBUG, "ContextMenuHiddenButton_PropertyChanging-Visible");

                // e.Value is set to false before anything else, so the button stays hidden on
                // every path, including early returns and exceptions.
                e.Value = false;
                object selectItem = null;
                bool safeRelease = true;
                try
                {
                    WriteLog(LogLevel.DEBUG, "### Context is " + Microsoft.VisualBasic.Information.TypeName(e.Context));
                    // Only a Selection context is handled. Other contexts are just logged with
                    // their type name.
                    if (e.Context is Outlook.Selection)
                    {
                        Outlook.Selection selection = e.Context as Outlook.Selection;
                        if (selection.Count == 1)
                        {
                            selectItem = selection[1];
                            if (selectItem is Outlook.MailItem)
                            {
                                // A submitted mail or meeting is skipped. The return still
                                // releases it in finally because safeRelease is still true.
                                if ((selectItem as Outlook.MailItem).Submitted)
                                {
                                    WriteLog(LogLevel.DEBUG, "ContextMenuHiddenButton_PropertyChanging-Visible: a submitted MailItem, skipping.");
                                    return;
                                }

                                if ((selectItem as Outlook.MailItem).Sent)
                                {
                                    if (mExplorerItemEvents.IsConnected)
                                        mExplorerItemEvents.RemoveConnection();
                                    mExplorerItemEvents.ConnectTo(selectItem, true);
                                    safeRelease = false;
                                }
                            }
                            else if (selectItem is Outlook.MeetingItem)
                            {
                                if((selectItem as Outlook.MeetingItem).Submitted)
                                {
                                    WriteLog(LogLevel.DEBUG, "ContextMenuHiddenButton_PropertyChanging-Visible: a submitted MeetingItem, skipping.");
                                    return;
                                }

                                // Only a sent meeting is connected and synchronized. An unsent one
                                // that is not submitted is only logged.
                                if ((selectItem as Outlook.MeetingItem).Sent)
                                {
                                    if (mExplorerItemEvents.IsConnected)
                                        mExplorerItemEvents.RemoveConnection();
                                    mExplorerItemEvents.ConnectTo(selectItem, true);
                                    safeRelease = false;

                                    // Try to synchronize classification from a meeting to an associated appointment
                                    ClassificationData classData = GetClassificationAsInternetHeader(selectItem);
                                    // The classification comes from the meeting's internet
                                    // headers, the same source used for sent items elsewhere in
                                    // this code.
                                    TryCopyClassificationFromMeetingToAssociatedAppointment(selectItem as Outlook.MeetingItem, classData);
                                }
                                else
                                { WriteLog(LogLevel.DEBUG, "ContextMenuHiddenButton_PropertyChanging: MeetingItem, unsent, not submitted(!), Subject: " + (selectItem as Outlook.MeetingItem).Subject); }
                            }                            
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, "ContextMenuHiddenButton_PropertyChanging: " + ex.Message);
                }
                finally
                {
                    // The selection is taken from e.Context and is not released here. Only the
                    // item pulled from it is, and only when it was not connected.
                    if (safeRelease && selectItem != null)
                        Marshal.ReleaseComObject(selectItem);
                }
            }
        }
        /// <summary>
        /// Handles the start of an inline reply or forward in the reading pane. The first try
        /// connects the inline mail to mExplorerItemEvents and, when mInsertBookmark is set,
        /// inserts a bookmark into its Word editor. The second try runs even if the first failed.
        /// It reads the classification and attachment info of the mail passed in the event, and may
        /// replace the classification with one deduced from the attachments before showing the
        /// pane.
        /// </summary>
        private void adxOutlookAppEvents1_ExplorerInlineResponse(object sender, object itemObject)
        {
            WriteLog(LogLevel.DEBUG, "************************************* ExplorerInlineResponse");

            Outlook.Explorer explorer = null;
            object selectItem = null;
            bool safeRelease1 = true;
            Word.Document inspectorWordEditor = null;
            try
            {
                explorer = OutlookApp.ActiveExplorer();

                // The inline item is taken from the active explorer by late binding, not from
                // itemObject. The debug line below assumes it is a MailItem, and any failure ends
                // up in the catch.
                selectItem = explorer.GetType().InvokeMember("ActiveInlineResponse",
                                   BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, explorer, null);
                WriteLog(LogLevel.DEBUG, "ExplorerInlineResponse: Subject: " + (selectItem as Outlook.MailItem).Subject);

                if (mExplorerItemEvents.IsConnected)
                    mExplorerItemEvents.RemoveConnection();
                mExplorerItemEvents.ConnectTo(selectItem, true);
                safeRelease1 = false;

                if (mInsertBookmark)
                {
                    // The Word document behind the inline editor is read only when a bookmark is
                    // to be inserted, and it is released in finally.
                    inspectorWordEditor = explorer.GetType().InvokeMember("ActiveInlineResponseWordEditor",
                                                               BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, explorer, null)
                                                 as Word.Document;
                    InsertBookmark(inspectorWordEditor, true);
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ExplorerInlineResponse: " + ex.Message);
            }
            finally
            {
                if (inspectorWordEditor != null)
                    Marshal.ReleaseComObject(inspectorWordEditor);

                if (safeRelease1 && selectItem != null)
                    Marshal.ReleaseComObject(selectItem);
                if (explorer != null)
                    Marshal.ReleaseComObject(explorer);
            }

            try
            {
                // This block works on the event's itemObject. If that is not a MailItem, item is
                // null and the exception from the calls that follow is caught and logged as the
                // second-stage error.
                Outlook.MailItem item = (itemObject as Outlook.MailItem);
                ClassificationData classData = GetClassification(item);
                // recommendedClassification stays empty when the item has no classification. An
                // empty string, never null, is what the comparisons below rely on.
                string recommendedClassification = string.Empty;
                if (classData != null)
                    recommendedClassification = classData.labelValue;
                List<AttachmentInfo> currAttachmentsInfo = GetAttachmentsInfoAsProperty(item);
                
                if ((mLogLevel & LogLevel.DEBUG) != 0)
                {
                    string message = "ExplorerInlineResponse: Subject = " + item.Subject;
                    // A non-empty recommendedClassification implies classData is not null, so
                    // reading classData.labelName here is covered.
                    if (recommendedClassification.Length > 0)
                        message = message + ", " + classData.labelName + "=" + recommendedClassification;
                    else
                        message += ", Not Classified";
                    WriteLog(LogLevel.DEBUG, message);
                }
                
                // The attachment list and classification are written back only when
                // UpdateAttachmentInfoList returns true. Otherwise the item is left unchanged and
                // the pane shows the classification read above.
                if (UpdateAttachmentInfoList(item, ref currAttachmentsInfo, null))
                {
                    SetAttachmentsInfoAsProperty(item, currAttachmentsInfo);
                    string deducedClassification = DeduceClassification(recommendedClassification, currAttachmentsInfo);
                    // Example: the item has no label and the attachments deduce value V.
                    // deducedClassification is V and differs from "". A new ClassificationData
                    // using the configured main label name with value V is set on the item and
                    // shown. An empty deduction or an unchanged value keeps the old classData.
                    if (deducedClassification.Length > 0 && recommendedClassification != deducedClassification)
                    {
                        classData = new ClassificationData();
                        // mainLabelName is read under mSettingsLock, because mClassificationCfg is
                        // also guarded by that lock in other code of this class.
                        lock (mSettingsLock)
                            classData.labelName = mClassificationCfg.mainLabelName;
                        classData.labelValue = deducedClassification;
                        SetClassification(item, classData);
                    }
                }

                // The default hideIfEmptyAttribute of false keeps the pane visible for an
                // unclassified inline response.
                ShowExplorerForm(classData);
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ExplorerInlineResponse(2): " + ex.Message);
            }
        }
        private void adxOutlookAppEvents1_ExplorerInlineResponseCloseEx(object sender, object sourceObject)
        {
            // Closing an inline response is only logged. Pane state and event connections stay as
            // they were.
            WriteLog(LogLevel.DEBUG, "ExplorerInlineResponseCloseEx");
        }
        /// <summary>
        /// Finds the classification pane for the current or active explorer and sets its visibility
        /// and contents. When HideForm is true the pane is hidden. Complete data, meaning a
        /// non-empty label name and value, updates a visible pane or shows a hidden one. Missing or
        /// partial data either updates with null or shows the pane, or hides it when
        /// hideIfEmptyAttribute is true. ShowExplorerForm(null, true) therefore always hides a pane
        /// it can find.
        /// </summary>
        internal void ShowExplorerForm(ClassificationData classData, bool hideIfEmptyAttribute = false)
        {
            // The explorer menu caption is blanked whenever the menu is visible, before any pane
            // lookup and regardless of the data passed.
            if (adxRibbonMenuExplorer.Visible)
                adxRibbonMenuExplorer.Caption = string.Empty;

            Pane olForm = null;
            // GetCurrentForm can fail or return a form that is not a Pane. Either way olForm stays
            // null and the active explorer's form is tried next.
            try { olForm = adxOlFormsCollectionItem2.GetCurrentForm() as Pane; }
            catch { }
            if (olForm == null)
            {
                Outlook.Explorer explorer = null;
                try
                {
                    explorer = OutlookApp.ActiveExplorer();
                    olForm = adxOlFormsCollectionItem2.GetForm(explorer) as Pane;
                }
                catch (System.Exception ex)
                {
                    WriteLog(LogLevel.DEBUG, "ShowExplorerForm-GetForm: " + ex.Message);
                }
                finally
                {
                    if (explorer != null)
                        Marshal.ReleaseComObject(explorer);
                }
            }

            // Without a pane the method returns after logging, so no visibility change happens.
            if (olForm == null)
            {
                WriteLog(LogLevel.DEBUG, "ShowExplorerForm: olForm is null");
                return;
            }

            try
            {
                if (!HideForm())
                {
                    if (classData != null && classData.labelName.Length > 0 && classData.labelValue.Length > 0)
                    {
                        // A hidden pane is made visible without calling Update. Only a pane that
                        // is already visible receives the new data through Update.
                        if (olForm.Visible)
                            olForm.Update(classData);
                        else
                            olForm.Visible = true;
                    }
                    else
                    {
                        if (!hideIfEmptyAttribute)
                        {
                            // When empty data is allowed, a visible pane is updated with null to
                            // clear it, and a hidden one is shown.
                            if (olForm.Visible)
                                olForm.Update(null);
                            else
                                olForm.Visible = true;
                        }
                        else
                            olForm.Visible = false;
                    }
                }
                else
                    olForm.Visible = false;
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ShowExplorerForm-2: " + ex.Message);
            }
        }
        private void adxOlFormsManager1_ADXReadingPaneShow(object sender, ReadingPaneShowEventArgs args)
        {
            Pane olForm = adxOlFormsCollectionItem2.GetCurrentForm() as Pane;
        }
        private void adxOlFormsManager1_ADXBeforeFolderSwitch(object explorerObj, ADXOlFormsCollectionItem SrcItem, object SrcFolder,
                                                              ADXOlFormsCollectionItem DstItem, object DstFolder)
        {
            Pane olForm = adxOlFormsCollectionItem2.GetCurrentForm() as Pane;
        }
        /// <summary>
        /// Returns the classification of the item in the active inspector. It returns null when
        /// there is no inspector, no current item, or an exception is logged. Both the item and the
        /// inspector are released before returning.
        /// </summary>
        private ClassificationData GetActiveInspectorAttribute()
        {
            ClassificationData classData = null;
            Outlook.Inspector inspector = null;
            object item = null;
            try
            {
                inspector = OutlookApp.ActiveInspector();
                if (inspector != null)
                {
                    item = inspector.CurrentItem;
                    if (item != null)
                        classData = GetClassification(item);
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetActiveInspectorAttribute: " + ex.Message);
            }
            finally
            {
                if (item != null)
                    Marshal.ReleaseComObject(item);
                if (inspector != null)
                    Marshal.ReleaseComObject(inspector);
            }

            return classData;
        }
        /// <summary>
        /// On a Visible query for the inspector ribbon group, does nothing while
        /// mItemSendEventIsRunning is set. Otherwise it logs the explorer count and starts
        /// mRibbonGroupInspector_PropertyChangingVisibleTimer. e.Value is never changed, so the
        /// requested visibility passes through as it is.
        /// </summary>
        private void adxRibbonGroupInspector_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == ADXRibbonControlPropertyType.Visible)
            {
                if (mItemSendEventIsRunning)
                {
                    WriteLog(LogLevel.DEBUG, "RibbonGroupInspector_PropertyChanging-Visible: ItemSend event is running, returning");
                    return;
                }

                WriteLog(LogLevel.DEBUG, "RibbonGroupInspector_PropertyChanging-Visible = " + e.Value);
                int count = GetExplorersCount();
                WriteLog(LogLevel.DEBUG, "RibbonGroupInspector_PropertyChanging-Visible: ExplorersCount = " + count);

                mRibbonGroupInspector_PropertyChangingVisibleTimer.Start();
            }
        }
        /// <summary>
        /// Answers the inspector menu's caption query with the active inspector item's label value,
        /// or mDefaultMenuCaption when there is none. As a side effect it also refreshes the
        /// inspector pane with that classification or with null.
        /// </summary>
        private void adxRibbonMenuInspector_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == ADXRibbonControlPropertyType.Caption)
            {
                WriteLog(LogLevel.DEBUG, "RibbonMenuInspector_PropertyChanging-Caption");

                ClassificationData classData = GetActiveInspectorAttribute();
                // A classification with an empty labelValue counts as none and falls back to the
                // default caption.
                if (classData != null && classData.labelValue.Length > 0)
                {
                    ShowInspectorForm(classData, false);
                    e.Value = classData.labelValue;
                }
                else
                {
                    ShowInspectorForm(null, false);
                    e.Value = mDefaultMenuCaption;
                }
            }
        }
    }
}

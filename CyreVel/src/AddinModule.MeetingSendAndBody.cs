/*
 * Handles Outlook's ItemSend event for meeting items and writes classification headers, footers
 * and watermarks into message bodies through the Word object model. ProcessItemSend_MeetingItem
 * works out the meeting's label in one of several ways: from the item, from its associated
 * appointment, from a stored decline label, or from a menu the user must answer. It runs the DLP
 * inspection where the current mode calls for it, then passes the label to EmbedIntoBody before
 * the subject, internet-header and inspector-closing steps. EmbedIntoBody copies header and footer
 * templates from the shared settings under mSettingsLock, fills in placeholders, and for mail
 * items edits the inspector's Word document. EmbedHeader first splits runs so the label token gets
 * its own color, and keeps the first paragraph out of any table. Helpers release the COM objects
 * they obtain in finally blocks and log failures instead of rethrowing them.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AddinExpress.OL;
using AddinExpress.MSO;

using Outlook = Microsoft.Office.Interop.Outlook;
using Word = Microsoft.Office.Interop.Word;


using System.Net.Http;
using System.Xml.Linq;
using System.Linq;
using System.IO.Compression;

namespace CyreVel
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        /// <summary>
        /// Runs for every item Outlook is about to send. Setting e.Cancel stops the send. The step
        /// order matters: the meeting-type filters come first, then classification recovery, then
        /// the per-mode switch (inspection, label, body), and last the subject, headers, bookmark
        /// and inspector close, which all use the final classData.
        /// </summary>
        private void ProcessItemSend_MeetingItem(AddinExpress.MSO.ADXOlItemSendEventArgs e)
        {
            // Items that are not meetings return at once without touching e.Cancel, so they are
            // sent unchanged by this method.
            Outlook.MeetingItem newMeeting = e.Item as Outlook.MeetingItem;
            if (newMeeting == null)
                return;

            // Forward notifications are sent without inspection, labelling or body changes.
            if (newMeeting.MessageClass == "IPM.Schedule.Meeting.Notification.Forward")
            {
                WriteLog(LogLevel.INFO, "ItemSend (meeting): this is a 'Meeting Forward Notification', skipping");
                return;
            }

            // in Meeting "Cancelation" a new classification can't be created, because cancelation can't have "Forced User" option.
            // In this situation the add-in "isAssociatedAppointmentDeleted" returns PASS and addin stops processing.
            // So we have moved this IF from lower down here.

            // 2023-05-07 - the condition is too strict. a new condition was added to look for Meeting "Cancelation" VIA the associated Appointment.
            if (newMeeting.MessageClass == "IPM.Schedule.Meeting.Canceled")
            {
              // Set to true only when the associated appointment cannot be found or is itself
              // marked as canceled. Only then is the short cancellation path below taken.
              bool wasDeleted = false; 
              Outlook.AppointmentItem associatedAppointment = null;
              try
              {
                  // The false argument asks Outlook not to add the appointment to the calendar
                  // while looking it up.
                  associatedAppointment = newMeeting.GetAssociatedAppointment(false);

                  // added this condition
                  if (associatedAppointment == null || associatedAppointment.MeetingStatus == Outlook.OlMeetingStatus.olMeetingCanceled)
                  {
                      wasDeleted = true;
                  }
              }
              catch (Exception exc)
              {
                  // If the lookup throws, wasDeleted stays false and the cancellation goes through
                  // the normal classification switch below.
                  WriteLog(LogLevel.EXCEPTION, "ItemSend(meeting cancelation)-associatedAppointment: " + exc.Message);
              }
              finally
              {
                  if (associatedAppointment != null)
                      Marshal.ReleaseComObject(associatedAppointment);
              }

              // Short path for a real cancellation: the label is read from the cancellation item
              // itself. The user is not prompted, no DLP inspection runs, and no header or footer
              // is embedded before the inspector is closed.
              if (wasDeleted)
              {
                  // Since the Meeting was canceled, we must use the
                  // classification of the cancelation
                  var classificationData = GetClassification(newMeeting);

                  // Meeting within policy OUTSIDE the domain cannot be canceled
                  if (mSubjectEnabled)
                      ProcessMeetingSubject(newMeeting, classificationData);

                  ProcessInternetHeadersAndStripTNEF(newMeeting, classificationData, null);

                  // Returning here skips the classification switch, the DLP header and bookmark
                  // removal.
                  CloseMeetingInspector(newMeeting);
                  return;
              }
            }

            // Stays null through the OFF branch of the switch. ProcessMeetingSubject and
            // ProcessInternetHeadersAndStripTNEF then receive null.
            ClassificationData classData = null;

            // Get the classification status
            // *BUT* do not look at Header/Footer directly,
            // since they may be erased by the user and stripped in
            // ProcessInternetHeadersAndStripTNEF
            CLASSIFICATION_STATUS classStatus = mClassificationStatus;
            // Read once, before the switch, because it decides whether a DLP cancellation later
            // shows the item again. It also gates which responses may inherit a label.
            bool respondWithoutEditing = IsRespondWithoutEditingClicked(newMeeting);
            //2024-01-15-TEL782-when outlook is closed elvedor lost responding status stuck to resp.pos so we added the respondWithoutEditing
            if (classStatus != CLASSIFICATION_STATUS.OFF)
            {
                // When classification is active and the item carries no label, a label is
                // recovered from context according to the message class. A label found this way is
                // written back with SetClassification.
                classData = GetClassification(newMeeting);
                if (classData == null)
                {
                    // For accept and tentative replies, the label comes from the associated
                    // appointment only when the user responded without editing. An edited reply
                    // keeps classData null here.
                    if (newMeeting.MessageClass == "IPM.Schedule.Meeting.Resp.Pos" || newMeeting.MessageClass == "IPM.Schedule.Meeting.Resp.Tent")
                    {
                        //we added outlook restart causes issues
                        if (respondWithoutEditing) { 
                            classData = GetClassificationOfAssociatedAppointment(newMeeting);
                            if (classData != null)
                                SetClassification(newMeeting, classData);
                        }
                            
                    }
                    else if (newMeeting.MessageClass == "IPM.Schedule.Meeting.Resp.Neg")
                    {
                        //we added outlook restart causes issues 
                        if (mClassDataOfDeclinedAppointment != null)
                        {
                            // The stored decline label is used only for an unedited decline. It is
                            // cleared in either case, so it is consumed by the first decline that
                            // sees it and cannot carry over to a later one.
                            if (respondWithoutEditing)
                            {
                               classData = mClassDataOfDeclinedAppointment;
                               SetClassification(newMeeting, classData);
                            }
                            mClassDataOfDeclinedAppointment = null;
                        }
                    }
                    else if (newMeeting.MessageClass == "IPM.Schedule.Meeting.Request")
                    {
                        // A new meeting request inherits the associated appointment's label
                        // whether or not respondWithoutEditing is set.
                        classData = GetClassificationOfAssociatedAppointment(newMeeting);
                        if (classData != null)
                            SetClassification(newMeeting, classData);
                    }
                }
            }

            // Passed by ref through inspection, embedding and event reporting. EmbedIntoBody fills
            // it only while it is null, so the recipient lookup happens at most once per send in
            // the calls shown here.
            RecipientsInfo recipientsInfo = null;
            // Filled by InspectMeetingItem and passed to EmbedIntoBody as its policy argument. A
            // non-empty value selects the DLP or email-based header and footer templates there
            // instead of the ad hoc or forced-user ones.
            string withHighlightedContent = string.Empty;
            bool dlpInlineCancel = false;
            // Left as Disabled in every branch where no inspection runs. AddDLPScannedHeader after
            // the switch then records that state.
            DLPScannedHeaderState dlpScanned = DLPScannedHeaderState.Disabled;
            switch (classStatus)
            {
                // With classification off, the only steps are an optional DLP inspection and a
                // watermark call with an empty label.
                case CLASSIFICATION_STATUS.OFF:
                    if (mNetworkInspection)
                    {
                        bool passedDLP = InspectMeetingItem(newMeeting, Originator.Adhoc, ref recipientsInfo, ref withHighlightedContent, out dlpInlineCancel);
                        if (dlpInlineCancel)
                        {
                            // A DLP verdict that cancels the send stops it here. An item sent with
                            // "respond without editing" is displayed again so the user can see and
                            // change it.
                            e.Cancel = true;
                            WriteLog(LogLevel.INFO, "ItemSend (meeting) canceled");
                            if (respondWithoutEditing)
                                newMeeting.Display();
                            return;
                        }
                        // Maps the inspection result to the header state for this mode: pass or
                        // fail, with classification off.
                        dlpScanned = passedDLP ? DLPScannedHeaderState.DlpPass_ClassificationOff : DLPScannedHeaderState.DlpFail_ClassificationOff;
                    }
                    AddWatermark(newMeeting, string.Empty, INTEGRATION_TYPE.ELVEDOR, ref recipientsInfo);
                    break;

                // In ad hoc mode the label is read again after inspection, replacing anything
                // recovered above, because the inspection may have run first on the same item.
                case CLASSIFICATION_STATUS.ADHOC_ONLY:
                    if (mNetworkInspection)
                    {
                        bool passedDLP = InspectMeetingItem(newMeeting, Originator.Adhoc, ref recipientsInfo, ref withHighlightedContent, out dlpInlineCancel);
                        if (dlpInlineCancel)
                        {
                            e.Cancel = true;
                            WriteLog(LogLevel.INFO, "ItemSend (meeting) canceled");
                            if (respondWithoutEditing)
                                newMeeting.Display();
                            return;
                        }
                        dlpScanned = passedDLP ? DLPScannedHeaderState.DlpPass_ClassificationAdhoc : DLPScannedHeaderState.DlpFail_ClassificationAdhoc;
                    }
                    classData = GetClassification(newMeeting);
                    // Body embedding needs a non-empty labelValue. A missing classification or an
                    // empty label falls back to the watermark call with an empty label.
                    if (classData != null && !string.IsNullOrEmpty(classData.labelValue))
                    {
                        lock (mSettingsLock)
                        {
                            // Brings labelName in line with the current configuration under the
                            // settings lock, so the subject and header steps use the configured
                            // name.
                            if (classData.labelName != mClassificationCfg.mainLabelName)
                            {
                                // Label Name was changed in config recently?
                                classData.labelName = mClassificationCfg.mainLabelName;
                            }
                        }
                        EmbedIntoBody(newMeeting, Originator.Adhoc, classData.labelValue, withHighlightedContent, ref recipientsInfo);
                        // The user classification event is sent only when network inspection is
                        // off and ad hoc event reporting is enabled.
                        if (!mNetworkInspection && mSettingsRaw.adhoc.eventReport)
                            SendUserClassificationEvent(newMeeting, classData, ref recipientsInfo);
                    }
                    else
                    {
                        AddWatermark(newMeeting, string.Empty, INTEGRATION_TYPE.ELVEDOR, ref recipientsInfo);
                    }
                    break;

                // Forced-user mode: if no label exists yet, the item is shown and the user must
                // pick one from the menu before sending can continue.
                case CLASSIFICATION_STATUS.FORCEUSER:
                    Originator originator = Originator.Adhoc;

                    if (classData == null)
                    {
                        // For brave sole: show inspector
                        newMeeting.Display();

                        // labels keeps the menu items in the same order as labelsTable, so the
                        // index returned by the menu can be used on it directly.
                        var labels = new List<string>();
                        string labelsTable = string.Empty;
                        string labelName = string.Empty;

                        DefineLanguage();
                        lock (mSettingsLock)
                        {
                            // With no menu items, this break leaves the switch statement, not just
                            // the lock. Processing continues after the switch with classData still
                            // null and no inspection.
                            if (mMenuItems.Count <= 0)
                                break;

                            foreach (var item in mMenuItems)
                            {
                                labels.Add(item);
                                // Builds a double-null-terminated list: each item ends with "\0"
                                // and one more "\0" closes the list. For example, items "A" and
                                // "B" give "A\0B\0\0".
                                labelsTable += item + "\0";
                            }
                            labelsTable += "\0";
                            labelName = mClassificationCfg.mainLabelName;
                        }

                        // A negative index means the menu was dismissed without a choice. Any
                        // other value is used as a position in labels.
                        int menuIndex = SelectEmailClassification(labelsTable);
                        if (menuIndex < 0)
                        {
                            // Accidentally user pressed <ESC> or window close button [X]
                            // ELVEDOR 4.1.5 Build: 10.0.19041 -> on main thread an exception was thrown! Exception Message: in method ItemSend_Meeting: Unexpectedly the classification (Label) list is empty!

                            e.Cancel = true;
                            WriteLog(LogLevel.INFO, "ItemSend (meeting) canceled by user");
                            return;
                        }

                        // Since we have forced user to choose a label from a list
                        // we will assume that this label is positive classification coming from SPECIAL user
                        classData = new ClassificationData();
                        classData.labelName = labelName;
                        // Example: with labels ["A","B"] and menuIndex 1, the chosen labelValue is
                        // "B".
                        classData.labelValue = labels[menuIndex];
                        SetClassification(newMeeting, classData);
                        // Writes the chosen label to both the meeting and its associated
                        // appointment, so the calendar entry carries the same classification.
                        UpdateAssociatedAppointmentClassification(newMeeting, classData);
                        // ForcedUser selects the forced-user header and footer templates in
                        // EmbedIntoBody, and the forced-user eventReport flag below.
                        originator = Originator.ForcedUser;
                    }
                    else
                    {
                        // "Respond without editing" to Meeting Request, when Organizer forces the label. Subjec/body has no label introduced.
                        // We must not reset the label-name for Request/Cancel/Response.
                        lock (mSettingsLock)
                        {
                            if (classData.labelName != mClassificationCfg.mainLabelName)
                            {
                                // Label Name was changed in config recently?
                                classData.labelName = mClassificationCfg.mainLabelName;
                            }
                        }
                    }
                    // In this mode inspection runs only when network inspection is enabled. It
                    // receives the originator, so a label the user just chose is reported as
                    // forced-user.
                    if (mNetworkInspection)
                    {
                        bool passedDLP = InspectMeetingItem(newMeeting, originator, ref recipientsInfo, ref withHighlightedContent, out dlpInlineCancel);
                        if (dlpInlineCancel)
                        {
                            e.Cancel = true;
                            WriteLog(LogLevel.INFO, "ItemSend (meeting) canceled");
                            if (respondWithoutEditing)
                                newMeeting.Display();
                            return;
                        }
                        dlpScanned = passedDLP ? DLPScannedHeaderState.DlpPass_ForceUser : DLPScannedHeaderState.DlpFail_ForceUser;
                    }
                    // classData is non-null here on both paths: the user chose a label or one
                    // already existed. An empty label gets the watermark call only.
                    if (classData.labelValue.Length > 0)
                    {
                        EmbedIntoBody(newMeeting, originator, classData.labelValue, withHighlightedContent, ref recipientsInfo);
                        // Example: a label chosen from the menu (ForcedUser) with network
                        // inspection off sends the event only if forceUser.eventReport is set. An
                        // existing label (Adhoc) checks adhoc.eventReport instead.
                        if (!mNetworkInspection && ((originator == Originator.Adhoc && mSettingsRaw.adhoc.eventReport) || (originator == Originator.ForcedUser && mSettingsRaw.forceUser.eventReport)))
                            SendUserClassificationEvent(newMeeting, classData, ref recipientsInfo);
                    }
                    else
                    {
                        AddWatermark(newMeeting, string.Empty, INTEGRATION_TYPE.ELVEDOR, ref recipientsInfo);
                    }
                    break;

                // Agent mode runs the inspection whatever mNetworkInspection says. The label is
                // read after inspection and null is allowed here.
                case CLASSIFICATION_STATUS.AGENT:
                    {
                        bool passedDLP = InspectMeetingItem(newMeeting, Originator.Adhoc, ref recipientsInfo, ref withHighlightedContent, out dlpInlineCancel);
                        if (dlpInlineCancel)
                        {
                            e.Cancel = true;
                            WriteLog(LogLevel.INFO, "ItemSend (meeting) canceled");
                            if (respondWithoutEditing)
                                newMeeting.Display();
                            return;
                        }

                        // Agent mode records its result with the ClassificationOff header states.
                        dlpScanned = passedDLP ? DLPScannedHeaderState.DlpPass_ClassificationOff : DLPScannedHeaderState.DlpFail_ClassificationOff;

                        classData = GetClassification(newMeeting);
                        if (classData != null && classData.labelValue.Length > 0)
                        {
                            EmbedIntoBody(newMeeting, Originator.Adhoc, classData.labelValue, withHighlightedContent, ref recipientsInfo);
                        }
                        else
                        {
                            AddWatermark(newMeeting, string.Empty, INTEGRATION_TYPE.ELVEDOR, ref recipientsInfo);
                        }

                        // The label name is synchronized after the body has been embedded, so the
                        // change only reaches the subject and internet-header steps after the
                        // switch.
                        if (classData != null)
                        {
                            lock (mSettingsLock)
                            {
                                if (classData.labelName != mClassificationCfg.mainLabelName)
                                {
                                    // Label Name was changed in config recently?
                                    classData.labelName = mClassificationCfg.mainLabelName;
                                }
                            }
                        }
                        break;
                    }

                // Combines both modes: the user is prompted as in forced-user mode when no label
                // exists, then the inspection runs regardless of mNetworkInspection, as in agent
                // mode.
                case CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT:
                    Originator originator2 = Originator.Adhoc;

                    if (classData == null)
                    {
                        // For brave sole: show inspector
                        newMeeting.Display();

                        var labels = new List<string>();
                        string labelsTable = string.Empty;
                        string labelName = string.Empty;

                        DefineLanguage();
                        lock (mSettingsLock)
                        {
                            // As in forced-user mode, an empty menu makes this break leave the
                            // whole switch, skipping inspection and embedding.
                            if (mMenuItems.Count <= 0)
                                break;

                            foreach (var item in mMenuItems)
                            {
                                labels.Add(item);
                                labelsTable += item + "\0";
                            }
                            labelsTable += "\0";
                            labelName = mClassificationCfg.mainLabelName;
                        }

                        int menuIndex = SelectEmailClassification(labelsTable);
                        if (menuIndex < 0)
                        {
                            // Accidentally user pressed <ESC> or window close button [X]
                            // ELVEDOR 4.1.5 Build: 10.0.19041 -> on main thread an exception was thrown! Exception Message: in method ItemSend_Meeting: Unexpectedly the classification (Label) list is empty!

                            e.Cancel = true;
                            WriteLog(LogLevel.INFO, "ItemSend (meeting) canceled by user");
                            return;
                        }

                        // Since we have forced user to choose a label from a list
                        // we will assume that this label is positive classification coming from SPECIAL user
                        classData = new ClassificationData();
                        classData.labelName = labelName;
                        classData.labelValue = labels[menuIndex];
                        SetClassification(newMeeting, classData);
                        UpdateAssociatedAppointmentClassification(newMeeting, classData);
                        originator2 = Originator.ForcedUser;
                    }

                    {
                        // The originator passed here is ForcedUser only when the label was chosen
                        // from the menu just above.
                        bool passedDLP = InspectMeetingItem(newMeeting, originator2, ref recipientsInfo, ref withHighlightedContent, out dlpInlineCancel);
                        if (dlpInlineCancel)
                        {
                            e.Cancel = true;
                            WriteLog(LogLevel.INFO, "ItemSend (meeting) canceled");
                            if (respondWithoutEditing)
                                newMeeting.Display();
                            return;
                        }

                        dlpScanned = passedDLP ? DLPScannedHeaderState.DlpPass_ForceUser : DLPScannedHeaderState.DlpFail_ForceUser;

                        // The classification is read again after inspection and replaces the label
                        // chosen from the menu. If this read returns null, only the watermark call
                        // runs.
                        classData = GetClassification(newMeeting);
                        if (classData != null && classData.labelValue.Length > 0)
                        {
                            EmbedIntoBody(newMeeting, originator2, classData.labelValue, withHighlightedContent, ref recipientsInfo);
                        }
                        else
                        {
                            AddWatermark(newMeeting, string.Empty, INTEGRATION_TYPE.ELVEDOR, ref recipientsInfo);
                        }

                        if (classData != null)
                        {
                            lock (mSettingsLock)
                            {
                                if (classData.labelName != mClassificationCfg.mainLabelName)
                                {
                                    // Label Name was changed in config recently?
                                    classData.labelName = mClassificationCfg.mainLabelName;
                                }
                            }
                        }
                        break;
                    }
            }

            // Runs after the switch with the final classData, which can be null in
            // classification-off mode or after the empty-menu break.
            if (mSubjectEnabled)
                ProcessMeetingSubject(newMeeting, classData);

            // Records the DLP state chosen in the switch. It is still Disabled when no inspection
            // ran.
            AddDLPScannedHeader(dlpScanned);

            // #9 - if mHeader or mFooter are changed from the last save, this function update the new value
            ProcessInternetHeadersAndStripTNEF(newMeeting, classData, null);

            // The bookmark is removed only when bookmark insertion is enabled in settings.
            if (mInsertBookmark)
                DeleteBookmark(newMeeting);
            // Closing with save keeps the changes made to the subject, body and headers on the
            // item being sent.
            CloseMeetingInspector(newMeeting);
        }

  
        // ELVEDOR-936: moved from COMWrappers.cs, because I could not find a more specific class to put it in,
        // because possibly it could be used within different places.
        private void CloseMeetingInspector(Outlook.MeetingItem meeting)
        {
            // Kept outside the try so the finally block can release the inspector even when Close
            // throws.
            Outlook.Inspector meetingInspector = null;
            try
            {
                meetingInspector = meeting.GetInspector;
                // olSave tells Outlook to save pending changes as the inspector closes. A failure
                // is logged and the send continues.
                meetingInspector.Close(Outlook.OlInspectorClose.olSave);
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "CloseMeetingInspector: " + e.Message);
            }
            finally
            {
                if (meetingInspector != null)
                    Marshal.ReleaseComObject(meetingInspector);
            }
        }

        /// <summary>
        /// Returns true only when every character is a plain space. An empty string counts as
        /// blank, while tabs and line breaks do not.
        /// </summary>
        bool IsBlank(string str)
        {
            foreach (Char aChar in str)
            {
                if (aChar != ' ')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds runs so that each occurrence of CLASSIFICATION_LABEL sits in its own run
        /// colored propValueColor. Blank text around a label is merged into the neighbouring run
        /// instead of forming a run of its own. A propValueColor of -1 leaves the list untouched,
        /// and runs already in that color are kept whole. The caller's list reference is replaced
        /// because the parameter is passed by ref.
        /// </summary>
        void SplitRunsByColor(ref List<Run> runs, int propValueColor)
        {
            if (propValueColor == -1)
                return;

            List<Run> newRuns = new List<Run>();
            foreach (var run in runs)
            {
                if (propValueColor != run.fontColor)
                {
                    // Tracks whether the last run added is a label-colored run from this source
                    // run. Adjacent labels separated only by spaces are then appended to it
                    // instead of creating new runs.
                    bool lastColorMatched = false;
                    int start = 0;
                    do
                    {
                        // Example, with L for the label token and run text "A"+L+" "+L+"B". The
                        // first match gives run "A" and a colored run L. The second match appends
                        // " "+L to that colored run. Then -1 is reached and "B" becomes a run in
                        // the original color.
                        int pos = run.text_raw.IndexOf(CLASSIFICATION_LABEL, start);
                        if (pos == -1)
                        {
                            // A run that never contains the label is added unchanged, as the same
                            // object.
                            if (start == 0)
                            {
                                newRuns.Add(run);
                            }
                            else
                            {
                                string text = run.text_raw.Substring(start);
                                if (IsBlank(text))
                                {
                                    // Trailing spaces after the last label are appended to the
                                    // colored label run added just before.
                                    newRuns[newRuns.Count - 1].text_raw += text;
                                }
                                else
                                {
                                    Run newRun = run.Clone();
                                    newRun.text_raw = text;
                                    newRuns.Add(newRun);
                                }
                            }
                            break;
                        }

                        string toAddBeforeLabel = string.Empty;

                        if (pos > start)
                        {
                            // Text between the previous label and this one. Spaces only are folded
                            // into the label run, while real text becomes a run in the original
                            // color.
                            string text = run.text_raw.Substring(start, pos - start);
                            if (IsBlank(text))
                            {
                                toAddBeforeLabel = text;
                            }
                            else
                            {
                                Run newRun = run.Clone();
                                newRun.text_raw = text;
                                newRuns.Add(newRun);
                                lastColorMatched = false;
                            }
                        }

                        toAddBeforeLabel += CLASSIFICATION_LABEL;
                        if (lastColorMatched)
                        {
                            newRuns[newRuns.Count - 1].text_raw += toAddBeforeLabel;
                        }
                        else
                        {
                            Run newRun = run.Clone();
                            newRun.text_raw = toAddBeforeLabel;
                            newRun.fontColor = propValueColor;
                            newRuns.Add(newRun);
                            lastColorMatched = true;
                        }

                        // Moves past the token. When a label ends the run, start equals the length
                        // and the loop ends without adding a trailing run.
                        start = pos + CLASSIFICATION_LABEL.Length;

                    } while (start < run.text_raw.Length);
                }
                else
                {
                    newRuns.Add(run);
                }
            }

            runs = newRuns;
        }

        /// <summary>
        /// Splits at the first backslash, for example "CORP\alice" into domain "CORP" and user
        /// "alice". Without a backslash, the whole string is the user. "CORP\" gives an empty user.
        /// An empty domain, as in "\alice" or "alice", is replaced by the configured computer name.
        /// </summary>
        void SplitUsernameIntoDomainAndUser(string userName, out string domain, out string user)
        {
            int i = userName.IndexOf('\\');
            if (i == -1)
            {
                domain = string.Empty;
                user = userName;
            }
            else
            {
                domain = userName.Substring(0, i);
                i++;
                user = i < userName.Length ? userName.Substring(i) : string.Empty;
            }

            if (domain == string.Empty)
            {
                domain = mSettingsRaw.computerName;
            }
        }

        /// <summary>
        /// Ensures that the first paragraph in the given document document is outside from an embedded table.
        /// The first paragraph in embedded tables make trouble when inserting a header (CFR-26871).
        /// </summary>
        /// <param name="doc"></param>
        void EnsureFirstParagraphIsNotWithinTable(Word.Document doc)
        {
            // All COM references start as null so the finally block can release whichever ones
            // were obtained before a failure.
            Word.Paragraphs paragraphs = null;
            Word.Paragraph firstParagraph = null;
            Word.Range range = null;
            Word.Range openXmlRng = null;
            Word.Font font = null;

            try
            {
                paragraphs = doc.Paragraphs;
                firstParagraph = paragraphs.First;
                range = firstParagraph.Range;

                // Only a document whose first paragraph lies inside a table is rewritten. Other
                // documents are left unchanged.
                if ((bool)range.get_Information(Word.WdInformation.wdWithInTable))
                {
                    // Released and set to null before being reused, so the finally block does not
                    // release the same objects twice.
                    Marshal.ReleaseComObject(range);
                    range = null;
                    Marshal.ReleaseComObject(firstParagraph);
                    firstParagraph = null;

                    openXmlRng = doc.Range();

                    // The whole document is round-tripped through WordOpenXML. An empty <w:p/>
                    // paragraph is inserted right after the <w:body> tag, which makes it the first
                    // body element, ahead of the table.
                    string text = doc.WordOpenXML, tag;
                    int idx;

                    tag = "<w:body>";
                    idx = text.IndexOf(tag);
                    // If the tag is missing, nothing is changed. The finally block still releases
                    // the range and the paragraphs collection.
                    if (idx == -1)
                        return;

                    text = text.Insert(idx + tag.Length, "<w:p/>");
                    // Replaces the content of the whole-document range with the modified XML.
                    openXmlRng.InsertXML(text);

                    // Read again from the same collection, now giving the newly inserted empty
                    // paragraph.
                    firstParagraph = paragraphs.First;
                    firstParagraph.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                    firstParagraph.SpaceAfter = 0.0f;
                    firstParagraph.SpaceBefore = 0.0f;
                    range = firstParagraph.Range;
                    font = range.Font;
                    // Single spacing, zero space before and after, and a 2-point font keep the
                    // added paragraph as small as possible on screen.
                    font.Size = 2.0f;
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "EnsureFirstParagraph: " + e.Message);
            }
            finally
            {
                if (font != null)
                    Marshal.ReleaseComObject(font);
                if (openXmlRng != null)
                    Marshal.ReleaseComObject(openXmlRng);
                if (range != null)
                    Marshal.ReleaseComObject(range);
                if (firstParagraph != null)
                    Marshal.ReleaseComObject(firstParagraph);
                if (paragraphs != null)
                    Marshal.ReleaseComObject(paragraphs);
            }
        }

        /// <summary>
        /// Shows mail and meeting items in an inspector. Other item types are ignored, and display
        /// errors are logged rather than raised.
        /// </summary>
        internal void DisplayInspector(object item)
        {
            try
            {
                if (item is Outlook.MailItem)
                {
                    (item as Outlook.MailItem).Display();
                }
                else if (item is Outlook.MeetingItem)
                {
                    (item as Outlook.MeetingItem).Display();
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "DisplayInspector: " + e.Message);
            }
        }

        /// <summary>
        /// Writes the header text at the top of the Word document. The header.runs entries are
        /// changed in place, ending with placeholders replaced. For non-plain bodies each run's
        /// font, size, color, bold, italic and underline is applied to its own span. step records
        /// the last stage reached so the log shows where an exception occurred.
        /// </summary>
        internal void EmbedHeader(Word.Document doc, Outlook.OlBodyFormat bodyFormat, Settings settings, string policy, RecipientsInfo recipientsInfo)
        {
            // ELVEDOR_ADHOC
            Word.Paragraphs paragraphs = null;
            Word.Paragraph paragraph = null;
            Word.ParagraphFormat paragraphsFormat = null;
            Word.Range range = null;
            Word.Font font = null;
            int step = 0;

            try
            {
                // Must run before the placeholder replacement below, because it searches for the
                // raw CLASSIFICATION_LABEL token to give the label its own colored run.
                SplitRunsByColor(ref settings.header.runs, settings.propValueColor);

                string header = string.Empty;
                foreach (var run in settings.header.runs)
                {
                    // Newlines become "\v", which Word treats as a manual line break. A multi-line
                    // header therefore stays a single paragraph.
                    run.text_raw = run.text_raw.Replace("\n", "\v");
                    run.text_raw = run.text_raw.Replace(CLASSIFICATION_LABEL, settings.propValueText);
                    run.text_raw = run.text_raw.Replace(POLICY, policy);
                    run.text_raw = run.text_raw.Replace(DOMAIN_OR_COMPUTER, settings.domain);
                    run.text_raw = run.text_raw.Replace(USER_NAME, settings.user);
                    run.text_raw = run.text_raw.Replace(COMPUTER_NAME, settings.computerName);
                    run.text_raw = run.text_raw.Replace(TIMESTAMP, settings.timestamp);
                    run.text_raw = run.text_raw.Replace(SENDER_EMAIL, recipientsInfo.FROM.emailAddress);

                    // header is the concatenation of the substituted runs, so the run lengths
                    // later map exactly onto consecutive spans of the inserted text.
                    header += run.text_raw;
                }
                object start, end;
                if (bodyFormat == Outlook.OlBodyFormat.olFormatPlain)
                {
                    step = 5;
                    // Two paragraph marks separate the header from the existing body text.
                    header += "\r\r";
                    start = 0; end = 0;
                    range = doc.Range(ref start, ref end);
                    range.InsertBefore(header);
                }
                else
                {
                    // ELVEDOR_ADHOC
                    EnsureFirstParagraphIsNotWithinTable(doc);

                    step = 6;
                    header += "\r\r";

                    paragraphs = doc.Paragraphs;
                    step = 7;
                    start = 0; end = 0;
                    range = doc.Range(ref start, ref end);
                    step = 8;
                    // Adds a paragraph at the empty range at position 0, placing the header before
                    // all existing content.
                    paragraph = paragraphs.Add(range);
                    step = 9;
                    Marshal.ReleaseComObject(range);
                    range = null;
                    paragraph.set_Style(Word.WdBuiltinStyle.wdStyleNormal);
                    step = 10;
                    range = paragraph.Range;
                    step = 11;
                    int pos = range.Start;
                    step = 12;
                    // Replaces the new paragraph's text with the header. The run spans are
                    // measured from pos, the paragraph's start.
                    range.Text = header;
                    step = 13;
                    foreach (var run in settings.header.runs)
                    {
                        // Example: runs "Class: " (7 characters) and "X", starting at 0, get spans
                        // 0–7 and 7–8. The trailing "\r\r" is outside every span and keeps the
                        // paragraph's own formatting.
                        range.SetRange(pos, pos + run.text_raw.Length);
                        font = range.Font;
                        font.Name = run.fontName;
                        font.Size = run.fontSize;
                        font.Color = (Word.WdColor)run.fontColor;
                        if (run.bold)
                            font.Bold = 1;
                        else
                            font.Bold = 0;
                        if (run.italic)
                            font.Italic = 1;
                        else
                            font.Italic = 0;
                        if (run.underline)
                            font.Underline = Word.WdUnderline.wdUnderlineSingle;
                        else
                            font.Underline = Word.WdUnderline.wdUnderlineNone;
                        Marshal.ReleaseComObject(font);
                        font = null;
                        pos += run.text_raw.Length;
                    }
                    Marshal.ReleaseComObject(paragraph);
                    paragraph = null;
                    step = 14;
                    // Word collections are 1-based, so this is the first paragraph, which now
                    // holds the header.
                    paragraph = paragraphs[1];
                    step = 15;
                    paragraphsFormat = paragraph.Format;
                    step = 16;
                    // The header paragraph is forced to left-to-right with zero indents. Only the
                    // alignment comes from the header settings.
                    paragraphsFormat.ReadingOrder = Word.WdReadingOrder.wdReadingOrderLtr;
                    step = 17;
                    paragraphsFormat.Alignment = settings.header.alignment;
                    step = 18;
                    paragraphsFormat.LeftIndent = 0;
                    step = 19;
                    paragraphsFormat.FirstLineIndent = 0;
                    step = 20;
                    paragraphsFormat.RightIndent = 0;
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "EmbedHeader: " + e.Message + ", stage = " + step.ToString());
            }
            finally
            {
                if (paragraphsFormat != null)
                    Marshal.ReleaseComObject(paragraphsFormat);
                if (range != null)
                    Marshal.ReleaseComObject(range);
                if (font != null)
                    Marshal.ReleaseComObject(font);
                if (paragraph != null)
                    Marshal.ReleaseComObject(paragraph);
                if (paragraphs != null)
                    Marshal.ReleaseComObject(paragraphs);
            }
        }

        /// <summary>
        /// Builds the per-send settings, then either hands off to the meeting and appointment
        /// variant or edits a mail item's body. Items of any other type return without changes.
        /// recipientsInfo is filled here when the caller passes null.
        /// </summary>
        internal void EmbedIntoBody(object item, Originator originator, string classificationLevel, string policy, ref RecipientsInfo recipientsInfo)
        {
            WriteLog(LogLevel.DEBUG, "EmbedIntoBody entered");

            Settings settings = new Settings();
            // Templates and identity values are copied under mSettingsLock so that a concurrent
            // settings update cannot mix old and new values within one send.
            lock (mSettingsLock)
            {
                if (policy.Length > 0)
                {
                    // ELVEDOR_ADHOC
                    if (policy == "__@EMAILMAPPINGVALUE@__")
                    {
                        policy = string.Empty;
                        settings.header = mSettingsRaw.emailBased.header.Clone();
                        settings.footer = mSettingsRaw.emailBased.footer.Clone();
                    }
                    else
                    {
                        settings.header = mSettingsRaw.dlpBased.header.Clone();
                        settings.footer = mSettingsRaw.dlpBased.footer.Clone();
                    }
                }
                else if (originator == Originator.Adhoc)
                {
                    settings.header = mSettingsRaw.adhoc.header.Clone();
                    settings.footer = mSettingsRaw.adhoc.footer.Clone();
                }
                else if (originator == Originator.ForcedUser)
                {
                    settings.header = mSettingsRaw.forceUser.header.Clone();
                    settings.footer = mSettingsRaw.forceUser.footer.Clone();
                }
                settings.watermark = mSettingsRaw.watermark.Clone();
                settings.computerName = mSettingsRaw.computerName;
                settings.userName = mSettingsRaw.userName;
            }

            // Returns early when header, footer and watermark are all disabled. No classification
            // lookup or recipient query happens in that case.
            if (!settings.header.enabled && !settings.footer.enabled && !settings.watermark.enabled)
                return;

            ClassificationValue propValue = GetClassificationValueData(classificationLevel);
            settings.propValueText = propValue.text;
            // The label's Word color is passed on to SplitRunsByColor through propValueColor. A
            // value of -1 there disables splitting.
            settings.propValueColor = propValue.colors.WDColor;
            settings.timestamp = GetOSTimestamp();
            SplitUsernameIntoDomainAndUser(settings.userName, out settings.domain, out settings.user);
            if (recipientsInfo == null)
            {
                // Filled once and returned through the ref parameter, so the caller reuses it for
                // later event reporting.
                GetRecipientsInfo(item, ref recipientsInfo);
            }

            if (item is Outlook.MeetingItem || item is Outlook.AppointmentItem)
            {
                // Meetings and appointments get the same settings and recipients but use a
                // separate embedding routine.
                EmbedIntoBody_MeetingOrAppointment(item, settings, classificationLevel, policy, recipientsInfo);
                return;
            }
            else if (!(item is Outlook.MailItem))
                return;

            Outlook.MailItem mailItem = item as Outlook.MailItem;

            Outlook.Inspector inspector = null;
            Word.Document doc = null;
            int step = 0;
            try
            {
                try
                {
                    // The item is displayed first so that its inspector exposes a Word editor. A
                    // display failure is only logged and the method goes on.
                    mailItem.Display(); // CFR-26871
                }
                catch (Exception e)
                {
                    WriteLog(LogLevel.EXCEPTION, "EmbedIntoBody: mail.Display(): " + e.Message);
                }
                inspector = mailItem.GetInspector;
                step = 1;
                doc = inspector.WordEditor as Word.Document;
                step = 2;
                // A protected document is unprotected without a password before editing. If that
                // fails, it is logged and embedding is still attempted.
                if (doc.ProtectionType != Word.WdProtectionType.wdNoProtection)
                {
                    // CFR-27054
                    try
                    {
                        WriteLog(LogLevel.DEBUG, "EmbedIntoBody: doc.ProtectionType = " + doc.ProtectionType.ToString());
                        object missing = Type.Missing;
                        doc.Unprotect(ref missing);
                    }
                    catch (Exception e)
                    {
                        WriteLog(LogLevel.EXCEPTION, "EmbedIntoBody: " + e.Message);
                    }
                }

                if (settings.header.enabled)
                {
                    // The header is inserted before the footer, and the watermark comes last.
                    EmbedHeader(doc, mailItem.BodyFormat, settings, policy, recipientsInfo);
                }

                if (settings.footer.enabled)
                {
                    EmbedFooter(doc, mailItem.BodyFormat, settings, policy, recipientsInfo);
                }

                if (settings.watermark.enabled)
                {
                    // A watermark is added only to HTML and rich-text bodies. Plain-text mail gets
                    // the header and footer only.
                    if (mailItem.BodyFormat == Outlook.OlBodyFormat.olFormatHTML || mailItem.BodyFormat == Outlook.OlBodyFormat.olFormatRichText)
                    {
                        string text = settings.watermark.text_raw;
                        text = text.Replace(DOMAIN_OR_COMPUTER, settings.domain);
                        text = text.Replace(USER_NAME, settings.user);
                        text = text.Replace(COMPUTER_NAME, settings.computerName);
                        text = text.Replace(TIMESTAMP, settings.timestamp);
                        text = text.Replace(CLASSIFICATION_LABEL, settings.propValueText);
                        text = text.Replace(SENDER_EMAIL, recipientsInfo.FROM.emailAddress);
                        // The watermark is embedded only when the text is still non-empty after
                        // placeholder substitution.
                        if (text.Length > 0)
                        {
                            settings.watermark.text = text;
                            EmbedWatermark(doc, settings.watermark);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The log entry includes step, showing whether the failure happened before or
                // after the Word document was obtained.
                WriteLog(LogLevel.EXCEPTION, "EmbedIntoBody: " + e.Message + ", stage = " + step.ToString());
            }
            finally
            {
                // Releases the document and inspector references taken in this method. The mail
                // item itself belongs to the caller and is not released here.
                if (doc != null)
                    Marshal.ReleaseComObject(doc);
                if (inspector != null)
                    Marshal.ReleaseComObject(inspector);
            }
            WriteLog(LogLevel.DEBUG, "EmbedIntoBody exited");
        }
    }
}

/*
 * Reacts to Outlook item events raised by the Add-in Express base class for one watched item
 * (ItemObj), and hands all real work to the shared AddinModule. Reply, reply-all, forward and
 * voting-response events copy the source item's classification onto the new item. Attachment add
 * and remove events rebuild the attachment-info list stored on the item, derive a new
 * classification from it, write that back and refresh the form. Most other events only log. The
 * handler reads and changes module state that other code also uses: the debug bit of mLogLevel,
 * mSubjectEnabled, mCachedAttachmentInfo, mAttachmentAddIsRunning and the configuration guarded by
 * mSettingsLock.
 */
using System;
using System.Collections.Generic;
using AddinExpress.MSO;
using AddinExpress.OL;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CyreVel
{
    /// <summary>
    /// One instance is bound to one Outlook item through the base class. Each override either logs
    /// or calls into the module, and none of them calls the base implementation.
    /// </summary>
    public class ExplorerItemEventsClass : ADXOutlookItemEvents
    {
        /// <summary>
        /// The module that owns logging, classification storage, attachment bookkeeping and
        /// settings. Every override goes through it, so its fields act as state shared with other
        /// event handlers.
        /// </summary>
        private AddinModule mModule;
        /// <summary>
        /// Put at the front of every log line written here, followed by the handler name, so
        /// entries can be traced back to this class.
        /// </summary>
        private const String mLogPrefix = "ExplorerItemEvents";

        /// <summary>
        /// The same module is passed to the base constructor and kept locally, so the base class
        /// and this handler work on one module instance.
        /// </summary>
        public ExplorerItemEventsClass(AddinModule module)
            : base(module)
        {
            mModule = module;
        }

        #region ADXOutlookItemEvents Members

        /// <summary>
        /// Only logs. e is left unchanged, so opening the item is never cancelled here.
        /// </summary>
        public override void ProcessOpen(ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessOpen: the item should be opened in an Inspector right now!");
        }

        /// <summary>
        /// Logs the subject of mail items only. Other item types are read without any log line.
        /// </summary>
        public override void ProcessRead()
        {
            // mLogLevel is tested as a bit mask. When the DEBUG bit is clear, the method returns
            // before touching any COM property, so it costs nothing outside debug logging.
            if ((mModule.mLogLevel & LogLevel.DEBUG) == 0)
            {
                return;
            }

            try
            {
                // The cast and the Subject read sit inside the try, so a COM failure is written to
                // the log as an exception and is not passed back into Outlook.
                if (ItemObj is Outlook.MailItem)
                {
                    Outlook.MailItem mailItem = ItemObj as Outlook.MailItem;
                    mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessRead: Subject = " + mailItem.Subject);
                }
            }
            catch (Exception ex)
            {
                mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessRead: - " + ex.Message);
            }
        }

        /// <summary>
        /// Copies the classification of the item being answered onto the new reply item (response).
        /// Where that classification is read from depends on the item type: mail and sent meeting
        /// items use the internet header, while unsent meeting items and appointments use the
        /// stored classification.
        /// </summary>
        public override void ProcessReply(object response, ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessReply");

            try
            {
                // Mail items are read through their internet header, so a received message carries
                // over the label it arrived with.
                if (ItemObj is Outlook.MailItem)
                {
                    // A null result means no classification was found, and the reply is then left
                    // untouched.
                    ClassificationData data = mModule.GetClassificationAsInternetHeader(ItemObj);
                    if (data != null)
                    {
                        mModule.SetClassification(response, data);
                        // The label value is also passed to SetClassificationParent only when
                        // subject handling is enabled in the module.
                        if (mModule.mSubjectEnabled)
                        {
                            mModule.SetClassificationParent(response, data.labelValue);
                        }
                    }
                }
                else if (ItemObj is Outlook.MeetingItem)
                {
                    // For a meeting item, Sent picks the source: the header for a sent or received
                    // request, the stored classification for one that has not been sent. For
                    // example, Sent = false goes to GetClassification.
                    ClassificationData data = null;
                    if ((ItemObj as Outlook.MeetingItem).Sent)
                    {
                        data = mModule.GetClassificationAsInternetHeader(ItemObj);
                    }
                    else
                    {
                        data = mModule.GetClassification(ItemObj);
                    }
                    if (data != null)
                    {
                        mModule.SetClassification(response, data);
                        if (mModule.mSubjectEnabled)
                        {
                            mModule.SetClassificationParent(response, data.labelValue);
                        }
                    }
                }
                else if (ItemObj is Outlook.AppointmentItem)
                {
                    // Appointments copy only the classification. SetClassificationParent is never
                    // called for them, even when subject handling is on.
                    ClassificationData data = mModule.GetClassification(ItemObj);
                    if (data != null)
                    {
                        mModule.SetClassification(response, data);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any COM or module failure ends up here, so a failed copy leaves the reply
                // without a classification but does not stop the reply from opening.
                mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessReply: " + ex.Message);
            }
        }

        /// <summary>
        /// Same branching as ProcessReply, applied to the reply-all item: header-based for mail and
        /// sent meetings, stored classification otherwise, and the parent value only when
        /// mSubjectEnabled is set.
        /// </summary>
        public override void ProcessReplyAll(object response, ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessReplyAll");

            try
            {
                if (ItemObj is Outlook.MailItem)
                {
                    ClassificationData data = mModule.GetClassificationAsInternetHeader(ItemObj);
                    if (data != null)
                    {
                        mModule.SetClassification(response, data);
                        if (mModule.mSubjectEnabled)
                        {
                            mModule.SetClassificationParent(response, data.labelValue);
                        }
                    }
                }
                else if (ItemObj is Outlook.MeetingItem)
                {
                    ClassificationData data = null;
                    if ((ItemObj as Outlook.MeetingItem).Sent)
                    {
                        data = mModule.GetClassificationAsInternetHeader(ItemObj);
                    }
                    else
                    {
                        data = mModule.GetClassification(ItemObj);
                    }
                    if (data != null)
                    {
                        mModule.SetClassification(response, data);
                        if (mModule.mSubjectEnabled)
                        {
                            mModule.SetClassificationParent(response, data.labelValue);
                        }
                    }
                }
                else if (ItemObj is Outlook.AppointmentItem)
                {
                    ClassificationData data = mModule.GetClassification(ItemObj);
                    if (data != null)
                    {
                        mModule.SetClassification(response, data);
                    }
                }
            }
            catch (Exception ex)
            {
                mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessReplyAll: " + ex.Message);
            }
        }

        /// <summary>
        /// Same copy rules as for replies, with a per-type debug line. Forwarding a meeting item
        /// can also produce an appointment, which is saved here.
        /// </summary>
        public override void ProcessForward(object forward, ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessForward");

            try
            {
                if (ItemObj is Outlook.MailItem)
                {
                    mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessForward: MailItem");
                    ClassificationData data = mModule.GetClassificationAsInternetHeader(ItemObj);
                    if (data != null)
                    {
                        mModule.SetClassification(forward, data);
                        if (mModule.mSubjectEnabled)
                        {
                            mModule.SetClassificationParent(forward, data.labelValue);
                        }
                    }
                }
                else if (ItemObj is Outlook.MeetingItem)
                {
                    // A received or sent meeting item is read from its header. A meeting item that
                    // was never sent falls back to the stored classification.
                    mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessForward: MeetingItem");
                    ClassificationData data = null;
                    if ((ItemObj as Outlook.MeetingItem).Sent)
                    {
                        data = mModule.GetClassificationAsInternetHeader(ItemObj);          // trova la classificazione originale come InternetHeader
                    }
                    else
                    {
                        data = mModule.GetClassification(ItemObj);
                    }
                    if (data != null)
                    {
                        mModule.SetClassification(forward, data);
                        if (mModule.mSubjectEnabled)
                        {
                            mModule.SetClassificationParent(forward, data.labelValue);
                        }
                        // When the forwarded object is an appointment, it is saved right after the
                        // classification and parent values are written, so those values are
                        // persisted on it.
                        if (forward is Outlook.AppointmentItem)
                        {
                            (forward as Outlook.AppointmentItem).Save();
                        }
                    }
                }
                else if (ItemObj is Outlook.AppointmentItem)
                {
                    mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessForward: AppointmentItem");
                    // For an appointment source, only the classification is copied, with no
                    // subject parent, just as in the reply handlers.
                    ClassificationData data = mModule.GetClassification(ItemObj);
                    if (data != null)
                    {
                        mModule.SetClassification(forward, data);
                    }
                }
            }
            catch (Exception ex)
            {
                mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessForward: " + ex.Message);
            }
        }

        /// <summary>
        /// Only logs. e is not changed, so sending is never blocked by this handler.
        /// </summary>
        public override void ProcessSend(ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessSend");
        }

        /// <summary>
        /// Logs the new attachment when debug is on, then asks the module whether the add is
        /// allowed, rebuilds the stored attachment list and derives a new classification. Each
        /// early return leaves the item's stored list and classification as they were.
        /// </summary>
        public override void ProcessAttachmentAdd(object attachment)
        {
            // Converted with as, so an argument that is not an Attachment becomes null. Its
            // property reads below then fail.
            Outlook.Attachment attach = attachment as Outlook.Attachment;

            // Each property is read in its own try, so one property that throws (PathName for
            // example) only drops that part of the line. The other values are still logged.
            if ((mModule.mLogLevel & LogLevel.DEBUG) != 0)
            {
                String logMessage = mLogPrefix + ".ProcessAttachmentAdd:";

                try
                {
                    logMessage += " Index = " + attach.Index.ToString();
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(Index) - " + ex.Message);
                }
                try
                {
                    logMessage += " Position = " + attach.Position.ToString();
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(Position) - " + ex.Message);
                }
                try
                {
                    logMessage += " PathName = " + attach.PathName;
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(PathName) - " + ex.Message);
                }
                try
                {
                    logMessage += " FileName = " + attach.FileName;
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(FileName) - " + ex.Message);
                }
                try
                {
                    logMessage += " DisplayName = " + attach.DisplayName;
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(DisplayName) - " + ex.Message);
                }
                try
                {
                    logMessage += " Size = " + attach.Size.ToString();
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(Size) - " + ex.Message);
                }
                try
                {
                    logMessage += " Type = " + attach.Type.ToString();
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(Type) - " + ex.Message);
                }
                mModule.WriteLog(LogLevel.DEBUG, logMessage);
            }

            // A null info clears mCachedAttachmentInfo before returning, so a stale cached entry
            // cannot make a later add look already processed.
            AttachmentInfo info = mModule.GetAttachmentInfo(attach);
            if (info == null)
            {
                // this never should happen
                mModule.mCachedAttachmentInfo = null;
                return;
            }

            if (attach.Type != Outlook.OlAttachmentType.olByValue)
            {
                // attach.Type = olEmbeddeditem or olOLE, it could be a MeetingItem or EmbeddedEml
                return;
            }

            // A match means this add was already handled for the same attachment. The cache is
            // cleared on the match, so it suppresses this one event only, and a later matching add
            // is processed unless the cache is set again.
            if (mModule.mCachedAttachmentInfo != null && mModule.mCachedAttachmentInfo.IsSame(info))
            {
                mModule.mCachedAttachmentInfo = null;
                mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessAttachmentAdd: already processed by the sibling");
                return;
            }

            // A false result from the module stops processing. The attachment list and the
            // classification are then not updated for this add.
            if (!mModule.AttachmentAdd(attach, info))
            {
                mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessAttachmentAdd: BLOCKED!");
                return;
            }

            try
            {
                // The current classification is read before the list is changed, because its label
                // value is the starting point for DeduceClassification.
                ClassificationData data = mModule.GetClassification(ItemObj);
                List<AttachmentInfo> attachmentInfoList = mModule.GetAttachmentsInfoAsProperty(ItemObj);
                // The list is passed by ref together with the new info. Only when the module
                // reports a change is the list stored back and the classification recomputed.
                if (mModule.UpdateAttachmentInfoList(ItemObj, ref attachmentInfoList, info))
                {
                    mModule.SetAttachmentsInfoAsProperty(ItemObj, attachmentInfoList);
                    String oldClassValue = string.Empty;
                    if (data != null)
                    {
                        oldClassValue = data.labelValue;
                    }
                    // Example: oldClassValue "" with a deduced value "X" gives a new
                    // ClassificationData with the main label name and value "X". An empty result,
                    // or one equal to the old value, leaves the classification as it was.
                    String newClassValue = mModule.DeduceClassification(oldClassValue, attachmentInfoList);
                    if (newClassValue.Length > 0 && (oldClassValue != newClassValue))
                    {
                        data = new ClassificationData();
                        // The main label name is read under mSettingsLock, so it is consistent
                        // with any code that changes the classification configuration while
                        // holding that lock.
                        lock (mModule.mSettingsLock)
                        {
                            data.labelName = mModule.mClassificationCfg.mainLabelName;
                        }
                        data.labelValue = newClassValue;
                        mModule.SetClassification(ItemObj, data);
                    }
                }
                // Runs whether or not the list changed. data is the new classification, the one
                // read before, or null when the item has none.
                mModule.ShowExplorerForm(data, false);
            }
            catch (Exception ex)
            {
                mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd: " + ex.Message);
            }
        }

        /// <summary>
        /// Mirrors ProcessAttachmentAdd for removals: it logs the removed attachment and the
        /// remaining ones when debug is on, then rebuilds the stored list with no new entry and
        /// derives the classification again.
        /// </summary>
        public override void ProcessAttachmentRemove(object attachment)
        {
            // Returns before any logging or list update, so removals raised while the module's add
            // processing is running leave the stored list and classification untouched.
            if (mModule.mAttachmentAddIsRunning)
            {
                // this is only for detection - nothing should happen
                mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessAttachmentRemove: AttachmentAdd is running");
                return;
            }

            // All of the per-property logging and the listing of remaining attachments happen only
            // when the DEBUG bit is set. The list update below runs in every case.
            if ((mModule.mLogLevel & LogLevel.DEBUG) != 0)
            {
                Outlook.Attachment attach = attachment as Outlook.Attachment;

                String logRemove = mLogPrefix + ".ProcessAttachmentRemove:";
                try
                {
                    logRemove += " Index = " + attach.Index.ToString();
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Index) - " + ex.Message);
                }
                try
                {
                    logRemove += " Position = " + attach.Position.ToString();
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Position) - " + ex.Message);
                }
                try
                {
                    logRemove += " PathName = " + attach.PathName;
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(PathName) - " + ex.Message);
                }
                try
                {
                    logRemove += " FileName = " + attach.FileName;
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(FileName) - " + ex.Message);
                }
                try
                {
                    logRemove += " DisplayName = " + attach.DisplayName;
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(DisplayName) - " + ex.Message);
                }
                try
                {
                    logRemove += " Size = " + attach.Size.ToString();
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Size) - " + ex.Message);
                }
                try
                {
                    logRemove += " Type = " + attach.Type.ToString();
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Type) - " + ex.Message);
                }
                mModule.WriteLog(LogLevel.DEBUG, logRemove);

                // Updated list of mail's attachments
                mModule.WriteLog(LogLevel.DEBUG, "   List of attachments after remove:");
                // Only mail, meeting and appointment items expose Attachments here. For any other
                // item type attachments stays null and the listing is skipped.
                Outlook.Attachments attachments = null;
                try
                {
                    if (ItemObj is Outlook.MailItem)
                    {
                        attachments = (ItemObj as Outlook.MailItem).Attachments;
                    }
                    else if (ItemObj is Outlook.MeetingItem)
                    {
                        attachments = (ItemObj as Outlook.MeetingItem).Attachments;
                    }
                    else if (ItemObj is Outlook.AppointmentItem)
                    {
                        attachments = (ItemObj as Outlook.AppointmentItem).Attachments;
                    }
                    if (attachments != null)
                    {
                        // Outlook's Attachments collection is indexed from 1, so the loop runs
                        // from 1 to Count inclusive. With 3 attachments it reads indices 1, 2 and
                        // 3.
                        for (int i = 1; i <= attachments.Count; i++)
                        {
                            Outlook.Attachment attachAfter = attachments[i];
                            if (attachAfter != null)
                            {
                                String logAfter = "                ";
                                try
                                {
                                    logAfter += " Index = " + attachAfter.Index.ToString();
                                }
                                catch (System.Exception ex)
                                {
                                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Index) - " + ex.Message);
                                }
                                try
                                {
                                    logAfter += " Position = " + attachAfter.Position.ToString();
                                }
                                catch (System.Exception ex)
                                {
                                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Position) - " + ex.Message);
                                }
                                try
                                {
                                    logAfter += " PathName = " + attachAfter.PathName;
                                }
                                catch (System.Exception ex)
                                {
                                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(PathName) - " + ex.Message);
                                }
                                try
                                {
                                    logAfter += " FileName = " + attachAfter.FileName;
                                }
                                catch (System.Exception ex)
                                {
                                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(FileName) - " + ex.Message);
                                }
                                try
                                {
                                    logAfter += " DisplayName = " + attachAfter.DisplayName;
                                }
                                catch (System.Exception ex)
                                {
                                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(DisplayName) - " + ex.Message);
                                }
                                try
                                {
                                    logAfter += " Size = " + attachAfter.Size.ToString();
                                }
                                catch (System.Exception ex)
                                {
                                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Size) - " + ex.Message);
                                }
                                try
                                {
                                    logAfter += " Type = " + attachAfter.Type.ToString();
                                }
                                catch (System.Exception ex)
                                {
                                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Type) - " + ex.Message);
                                }
                                mModule.WriteLog(LogLevel.DEBUG, logAfter);
                                // Each attachment taken from the collection is released right
                                // after it is logged, so the loop does not keep COM references
                                // alive until garbage collection.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(attachAfter);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, "ProcessAttachmentRemove-1: " + ex.Message);
                }
                finally
                {
                    // The collection is released in finally, so its reference is dropped even when
                    // listing an attachment throws.
                    if (attachments != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(attachments);
                    }
                }
            }

            // Runs with or without debug logging. The current classification is read first,
            // because it is the base for the deduction after the removal.
            try
            {
                ClassificationData data = mModule.GetClassification(ItemObj);
                List<AttachmentInfo> attachmentInfoList = mModule.GetAttachmentsInfoAsProperty(ItemObj);
                // null is passed as the new entry, so the module only brings the list in line with
                // the item's current attachments. The update steps that follow match those in
                // ProcessAttachmentAdd.
                if (mModule.UpdateAttachmentInfoList(ItemObj, ref attachmentInfoList, null))
                {
                    mModule.SetAttachmentsInfoAsProperty(ItemObj, attachmentInfoList);
                    String oldClassValue = string.Empty;
                    if (data != null)
                    {
                        oldClassValue = data.labelValue;
                    }
                    String newClassValue = mModule.DeduceClassification(oldClassValue, attachmentInfoList);
                    // An empty deduced value, or one equal to the current value, keeps the
                    // existing classification. Only a real change creates new data under the main
                    // label name.
                    if (newClassValue.Length > 0 && (oldClassValue != newClassValue))
                    {
                        data = new ClassificationData();
                        lock (mModule.mSettingsLock)
                        {
                            data.labelName = mModule.mClassificationCfg.mainLabelName;
                        }
                        data.labelValue = newClassValue;
                        mModule.SetClassification(ItemObj, data);
                    }
                }
                // Always called at the end, even when nothing changed, so the form shows the
                // classification as it is after the removal.
                mModule.ShowExplorerForm(data, false);
            }
            catch (Exception ex)
            {
                mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove: " + ex.Message);
            }
        }

        /// <summary>
        /// Only logs. Reading an attachment does not affect the stored list or the classification.
        /// </summary>
        public override void ProcessAttachmentRead(object attachment)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessAttachmentRead");
        }

        public override void ProcessBeforeAttachmentSave(object attachment, ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessBeforeAttachmentSave");
        }

        /// <summary>
        /// Empty override: e is never touched, so name checking is not cancelled here.
        /// </summary>
        public override void ProcessBeforeCheckNames(ADXCancelEventArgs e)
        {
        }

        public override void ProcessClose(ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessClose");
        }

        /// <summary>
        /// Copies the header classification onto a voting reply. That happens only when the action
        /// has a name, the response is a mail item and its VotingResponse equals that name.
        /// </summary>
        public override void ProcessCustomAction(object action, object response, ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessCustomAction");
            if (action is Outlook.Action && !string.IsNullOrEmpty((action as Outlook.Action).Name))
            {
                mModule.WriteLog(LogLevel.DEBUG, "Action name: " + (action as Outlook.Action).Name);
                if (response is Outlook.MailItem)
                {
                    String votingResponse = (response as Outlook.MailItem).VotingResponse;
                    // Example: for an action named "Approve", a response whose VotingResponse is
                    // "Approve" gets the classification, while a different or empty value leaves
                    // the response unchanged.
                    if (!string.IsNullOrEmpty(votingResponse) && votingResponse == (action as Outlook.Action).Name)
                    {
                        mModule.WriteLog(LogLevel.DEBUG, "This is a Voting Response: " + votingResponse);
                        ClassificationData myClassData = mModule.GetClassificationAsInternetHeader(ItemObj);
                        if (myClassData != null)
                        {
                            mModule.SetClassification(response, myClassData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only logs the changed property name, and the classification is not re-read here.
        /// </summary>
        public override void ProcessCustomPropertyChange(string name)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessCustomPropertyChange: " + name);
        }

        public override void ProcessPropertyChange(string name)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessPropertyChange: " + name);
        }

        /// <summary>
        /// Debug-only diagnostics: it logs the Saved flag of mail, meeting or appointment items
        /// before a write and never cancels it.
        /// </summary>
        public override void ProcessWrite(ADXCancelEventArgs e)
        {
            // Returns at once when the DEBUG bit is clear, so the Saved property is never read in
            // normal operation.
            if ((mModule.mLogLevel & LogLevel.DEBUG) == 0)
            {
                return;
            }

            try
            {
                if (ItemObj is Outlook.MailItem)
                {
                    mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessWrite: Saved = " + (ItemObj as Outlook.MailItem).Saved.ToString());
                }
                else if (ItemObj is Outlook.MeetingItem)
                {
                    mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessWrite: Saved = " + (ItemObj as Outlook.MeetingItem).Saved.ToString());
                }
                else if (ItemObj is Outlook.AppointmentItem)
                {
                    mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessWrite: Saved = " + (ItemObj as Outlook.AppointmentItem).Saved.ToString());
                }
            }
            catch (Exception ex)
            {
                mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessWrite: Saved - " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Only logs. e is not changed, so deletion goes ahead.
        /// </summary>
        public override void ProcessBeforeDelete(object item, ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessBeforeDelete");
        }

        /// <summary>
        /// Empty override: nothing is checked before an attachment is added. All attachment
        /// handling happens in ProcessAttachmentAdd after the add.
        /// </summary>
        public override void ProcessBeforeAttachmentAdd(object attachment, ADXCancelEventArgs e)
        {
        }

        public override void ProcessBeforeAttachmentPreview(object attachment, ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessBeforeAttachmentPreview");
        }

        public override void ProcessBeforeAttachmentRead(object attachment, ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessBeforeAttachmentRead");
        }

        /// <summary>
        /// Logs the attachment's properties before Outlook writes it to a temporary file, only when
        /// debug logging is on.
        /// </summary>
        public override void ProcessBeforeAttachmentWriteToTempFile(object attachment, ADXCancelEventArgs e)
        {
            if ((mModule.mLogLevel & LogLevel.DEBUG) == 0)
            {
                return;
            }

            Outlook.Attachment attach = attachment as Outlook.Attachment;
            // Unlike the add and remove handlers, all properties are read inside one try. The
            // first property that throws drops the whole line and logs only the exception.
            try
            {
                String attachInfo = "Index = " + attach.Index.ToString();
                attachInfo += " Position = " + attach.Position.ToString();
                attachInfo += " PathName = " + attach.PathName;
                attachInfo += " FileName = " + attach.FileName;
                attachInfo += " DisplayName = " + attach.DisplayName;
                attachInfo += " Size = " + attach.Size.ToString();
                attachInfo += " Type = " + attach.Type.ToString();
                mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessBeforeAttachmentWriteToTempFile: " + attachInfo);
            }
            catch (Exception ex)
            {
                mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessBeforeAttachmentWriteToTempFile: - " + ex.Message);
            }
        }

        /// <summary>
        /// Skips even the log call when the DEBUG bit is clear.
        /// </summary>
        public override void ProcessUnload()
        {
            if ((mModule.mLogLevel & LogLevel.DEBUG) == 0)
            {
                return;
            }

            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessUnload");
        }

        /// <summary>
        /// Only logs. e is not changed, so AutoSave is never cancelled here.
        /// </summary>
        public override void ProcessBeforeAutoSave(ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessBeforeAutoSave");
        }

        /// <summary>
        /// Empty override: nothing is done before the item's properties are read.
        /// </summary>
        public override void ProcessBeforeRead()
        {
        }

        /// <summary>
        /// Writes a debug line after the item has been saved, and returns at once when the DEBUG
        /// bit is not set.
        /// </summary>
        public override void ProcessAfterWrite()
        {
            if ((mModule.mLogLevel & LogLevel.DEBUG) == 0)
            {
                return;
            }

            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessAfterWrite");
        }
    }
}

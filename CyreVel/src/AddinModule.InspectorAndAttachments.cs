using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook;
using AddinExpress.OL;
using AddinExpress.MSO;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using Marshal = System.Runtime.InteropServices.Marshal;
using Comparers = System.StringComparison;
using System.Threading;
using System.IO;
using System.Net.Http;
using System.Text;

// Add-in Express Outlook Add-in Project
namespace CyreVel
{
    public partial class AddinModule : ADXAddinModule
    {
        #region OutlookApp Events

        /// <summary>
        /// Each time an inspector becomes active, shows the classification form for its item and
        /// moves mInspectorItemEvents to that item. Nothing is done until classification is ready,
        /// or while ItemSend is running, so activation cannot interfere with a send in progress.
        /// </summary>
        private void adxOutlookAppEvents1_InspectorActivate(object sender, object inspector, string folderName)
        {
            Outlook.Inspector ins;
            object item;

            if (mClassificationStatus == CLASSIFICATION_STATUS.NOT_READY)
            {
                return;
            }

            if (mItemSendEventIsRunning)
            {
                WriteLog(LogLevel.DEBUG, "InspectorActivate: ItemSend event is running, returning");
                return;
            }

            WriteLog(LogLevel.DEBUG, "InspectorActivate");

            try
            {
                ins = (Outlook.Inspector)inspector;
                item = ins.CurrentItem;

                if (item == null)
                {
                    WriteLog(LogLevel.DEBUG, "*** object item is null ***");
                    return;
                }

                if (mInsertBookmark && ins.IsWordMail())
                {
                    // insert bookmark only when (1) it's a MailItem or MeetingItem, and (2) email has NOT been sent
                    if ((item is Outlook.MailItem && !(item as Outlook.MailItem).Sent)
                        || (item is Outlook.MeetingItem && !(item as Outlook.MeetingItem).Sent))
                    {
                        Word.Document wordDoc = null;

                        try
                        {
                            wordDoc = ins.WordEditor as Word.Document;
                            InsertBookmark(wordDoc, false);
                        }
                        catch (Exception e1)
                        {
                            WriteLog(LogLevel.EXCEPTION, "InspectorActivate-000: " + e1.Message);
                        }
                        finally
                        {
                            if (wordDoc != null)
                            {
                                Marshal.ReleaseComObject(wordDoc);
                            }
                        }
                    }
                }

                // Every branch that connects mInspectorItemEvents to the item clears this flag.
                // The event connection keeps using the COM object, so it must not be released
                // here. Only unsupported item types are released.
                bool releaseItem = true;

                if (item is Outlook.MailItem)
                {
                    Outlook.MailItem mailItem = (Outlook.MailItem)item;

                    if (!mailItem.Sent)
                    {
                        ClassificationData classification = GetClassification(mailItem);

                        if ((mLogLevel & LogLevel.DEBUG) != 0)
                        {
                            WriteLog(LogLevel.DEBUG, "InspectorActivate (MailItem, unsent):");

                            try
                            {
                                WriteLog(LogLevel.DEBUG, "           EntryID = " + mailItem.EntryID);
                                WriteLog(LogLevel.DEBUG, "           Subject = " + mailItem.Subject);
                                WriteLog(LogLevel.DEBUG, "           Size = " + mailItem.Size.ToString());
                                WriteLog(LogLevel.DEBUG, "           CreationTime = " + mailItem.CreationTime.ToString());
                                WriteLog(LogLevel.DEBUG, "           LastModificationTime = " + mailItem.LastModificationTime.ToString());

                                if (classification != null)
                                {
                                    WriteLog(LogLevel.DEBUG, "           classification: " + classification.labelName + "=" + classification.labelValue);
                                }
                                else
                                {
                                    WriteLog(LogLevel.DEBUG, "           classification: not classified");
                                }
                            }
                            catch (Exception e2)
                            {
                                WriteLog(LogLevel.EXCEPTION, "InspectorActivate(1): " + e2.Message);
                            }
                        }

                        // An unsent message without its own label takes one from its attachments.
                        // This can write a label onto the item just by opening it.
                        if (classification == null)
                        {
                            classification = InheritClassificationFromAttachments(mailItem);
                        }

                        // Only one item is watched at a time, so any earlier connection is dropped
                        // before connecting to the new item.
                        if (mInspectorItemEvents.IsConnected)
                        {
                            mInspectorItemEvents.RemoveConnection();
                        }

                        mInspectorItemEvents.ConnectTo(item, true);
                        releaseItem = false;
                        adxRibbonMenuInspector.Invalidate();

                        // The inspector form is shown only when the ribbon menu is not visible, so
                        // the label is not presented twice.
                        if (!adxRibbonMenuInspector.Visible)
                        {
                            ShowInspectorForm(classification);
                        }
                    }
                    else
                    {
                        WriteLog(LogLevel.DEBUG, "           Sent, EntryID = " + mailItem.EntryID);

                        // For sent mail the explorer-side item events are also dropped, and the
                        // label is read from the internet headers instead of the item property.
                        // The form is shown in its second mode, passed as true.
                        if (mExplorerItemEvents.IsConnected)
                        {
                            mExplorerItemEvents.RemoveConnection();
                        }

                        if (mInspectorItemEvents.IsConnected)
                        {
                            mInspectorItemEvents.RemoveConnection();
                        }

                        mInspectorItemEvents.ConnectTo(item, true);
                        releaseItem = false;

                        ClassificationData classification = GetClassificationAsInternetHeader(mailItem);
                        ShowInspectorForm(classification, true);
                    }
                }
                else if (item is Outlook.MeetingItem)
                {
                    MeetingItem meetingItem = item as MeetingItem;

                    if (!meetingItem.Sent)
                    {
                        ClassificationData classification = GetClassification(item);

                        if ((mLogLevel & LogLevel.DEBUG) != 0)
                        {
                            WriteLog(LogLevel.DEBUG, "InspectorActivate: meetingItem, unsent, MessageClass = " + meetingItem.MessageClass);

                            try
                            {
                                WriteLog(LogLevel.DEBUG, "           EntryID = " + meetingItem.EntryID);
                                WriteLog(LogLevel.DEBUG, "           Subject = " + meetingItem.Subject);
                                WriteLog(LogLevel.DEBUG, "           Size = " + meetingItem.Size.ToString());
                                WriteLog(LogLevel.DEBUG, "           CreationTime = " + meetingItem.CreationTime.ToString());
                                WriteLog(LogLevel.DEBUG, "           LastModificationTime = " + meetingItem.LastModificationTime.ToString());

                                if (classification != null)
                                {
                                    WriteLog(LogLevel.DEBUG, "           classification: " + classification.labelName + "=" + classification.labelValue);
                                }
                                else
                                {
                                    WriteLog(LogLevel.DEBUG, "           classification: not classified");
                                }
                            }
                            catch (Exception e3)
                            {
                                WriteLog(LogLevel.EXCEPTION, "InspectorActivate(2): " + e3.Message);
                            }
                        }

                        if (mInspectorItemEvents.IsConnected)
                        {
                            mInspectorItemEvents.RemoveConnection();
                        }

                        mInspectorItemEvents.ConnectTo(item, true);
                        releaseItem = false;
                        adxRibbonMenuInspectorAppointment.Invalidate();

                        if (!adxRibbonMenuInspectorAppointment.Visible)
                        {
                            ShowInspectorForm(classification);
                        }

                        adxRibbonTabInspector.Invalidate();
                    }
                    else
                    {
                        WriteLog(LogLevel.DEBUG, "InspectorActivate: meetingItem, sent, MessageClass = " + meetingItem.MessageClass + ", EntryID = " + meetingItem.EntryID);

                        if (mInspectorItemEvents.IsConnected)
                        {
                            mInspectorItemEvents.RemoveConnection();
                        }

                        mInspectorItemEvents.ConnectTo(item, true);
                        releaseItem = false;
                        ClassificationData classification = GetClassificationAsInternetHeader(meetingItem);
                        ShowInspectorForm(classification, true);
                    }
                }
                else if (item is Outlook.AppointmentItem)
                {
                    Outlook.AppointmentItem appointmentItem = item as Outlook.AppointmentItem;

                    // note that any meeting that you schedule with yourself as the only invitee will show up in your Inbox as a "meeting" - with a brown border instead of blue
                    // however, this kind of meeting will NOT be categorized as a MeetingItem - instead the OL object model will categorize it as an AppointmentItem
                    ClassificationData classification = GetClassification(item);

                    if ((mLogLevel & LogLevel.DEBUG) != 0)
                    {
                        WriteLog(LogLevel.DEBUG, "InspectorActivate: AppointmentItem, MeetingStatus = " + ((item as Outlook.AppointmentItem).MeetingStatus).ToString());

                        try
                        {
                            WriteLog(LogLevel.DEBUG, "           EntryID = " + appointmentItem.EntryID);
                            WriteLog(LogLevel.DEBUG, "           Subject = " + appointmentItem.Subject);
                            WriteLog(LogLevel.DEBUG, "           Size = " + appointmentItem.Size.ToString());
                            WriteLog(LogLevel.DEBUG, "           CreationTime = " + appointmentItem.CreationTime.ToString());
                            WriteLog(LogLevel.DEBUG, "           LastModificationTime = " + appointmentItem.LastModificationTime.ToString());

                            if (classification != null)
                            {
                                WriteLog(LogLevel.DEBUG, "           classification: " + classification.labelName + "=" + classification.labelValue);
                            }
                            else
                            {
                                WriteLog(LogLevel.DEBUG, "           classification: not classified");
                            }
                        }
                        catch (Exception e4)
                        {
                            WriteLog(LogLevel.EXCEPTION, "InspectorActivate(3): " + e4.Message);
                        }
                    }

                    if (mInspectorItemEvents.IsConnected)
                    {
                        mInspectorItemEvents.RemoveConnection();
                    }

                    mInspectorItemEvents.ConnectTo(item, true);
                    releaseItem = false;
                    adxRibbonMenuInspectorAppointment.Invalidate();

                    if (!adxRibbonMenuInspectorAppointment.Visible)
                    {
                        ShowInspectorForm(classification);
                    }
                }
                else
                {
                    // Unsupported item types still show the form, with no classification and the
                    // same true flag used for sent items.
                    ShowInspectorForm(null, true);
                }

                if (releaseItem)
                {
                    Marshal.ReleaseComObject(item);
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "InspectorActivate: " + e.Message);
            }
        }

        /// <summary>
        /// Timer-driven follow-up to a ribbon group visibility change. The timer is stopped first
        /// so the work runs once per trigger. It shows the form for an unsent mail in the active
        /// inspector when the ribbon menu is hidden.
        /// </summary>
        private void ProcessRibbonGroupInspector_PropertyChangingVisible()
        {
            this.mRibbonGroupInspector_PropertyChangingVisibleTimer.Stop();
            WriteLog(LogLevel.DEBUG, "ProcessRibbonGroupInspector_PropertyChangingVisible");
            Microsoft.Office.Interop.Outlook.Inspector ins = null;
            object item = null;
            try
            {
                ins = this.OutlookApp.ActiveInspector();
                if (ins == null)
                {
                    WriteLog(LogLevel.DEBUG, "ProcessRibbonGroupInspector_PropertyChangingVisible:  ActiveInspector is null");
                    return;
                }

                item = ins.CurrentItem;
                if (item is MailItem)
                {
                    MailItem mailItem = (item as MailItem);
                    if (!mailItem.Sent)
                    {
                        ClassificationData classification = GetClassification(mailItem);
                        if (classification == null)
                        {
                            classification = InheritClassificationFromAttachments(mailItem);
                        }
                        adxRibbonMenuInspector.Invalidate();
                        if (!adxRibbonMenuInspector.Visible)
                        {
                            ShowInspectorForm(classification);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "ProcessRibbonGroupInspector_PropertyChangingVisible: " + e.Message);
                return;
            }
            finally
            {
                // Both the item and the inspector obtained here are released on every path,
                // including the early return for a missing inspector.
                if (item != null)
                {
                    Marshal.ReleaseComObject(item);
                }

                if (ins != null)
                {
                    Marshal.ReleaseComObject(ins);
                }
            }
        }

        /// <summary>
        /// Used when a message has no classification of its own. It refreshes the stored attachment
        /// list and, if that list changed, derives a label from the attachments and sets it on the
        /// item. Returns null when nothing changed or no level could be derived.
        /// </summary>
        private ClassificationData InheritClassificationFromAttachments(Microsoft.Office.Interop.Outlook.MailItem mailItem)
        {
            WriteLog(LogLevel.DEBUG, "InheritClassificationFromAttachments");
            ClassificationData classification = null;
            List<AttachmentInfo> attachmentInfoList = GetAttachmentsInfoAsProperty(mailItem);
            // Deduction runs only when the attachment list changed, so reopening an unchanged item
            // does not recompute or overwrite a label.
            if (UpdateAttachmentInfoList(mailItem, ref attachmentInfoList))
            {
                // need to update
                SetAttachmentsInfoAsProperty(mailItem, attachmentInfoList);

                // now do the classification deduction
                String attribute = "";

                String deducedClassification = DeduceClassification(attribute, attachmentInfoList);
                if (deducedClassification.Length > 0)
                {
                    // create a new classification structure per the deduced classification
                    classification = new ClassificationData();
                    // The main label name is read under mSettingsLock because the classification
                    // config is shared with other code that holds the same lock.
                    lock (mSettingsLock)
                    {
                        classification.labelName = mClassificationCfg.mainLabelName;
                    }

                    classification.labelValue = deducedClassification;

                    // set the deduced classification, which should trigger the ClassificationChanged event
                    SetClassification(mailItem, classification);
                }
            }

            return classification;
        }

        private bool IsInOutbox(Microsoft.Office.Interop.Outlook.MailItem mailItem)
        {
            Microsoft.Office.Interop.Outlook.MAPIFolder parent = mailItem.Parent as Microsoft.Office.Interop.Outlook.MAPIFolder;

            string parentEntryId = parent.EntryID;

            // Distinguished MAPI property tag for outbox - PR_IPM_OUTBOX_ENTRYID (PidTagIpmOutboxEntryId)
            // https://learn.microsoft.com/en-us/office/client-developer/outlook/mapi/pidtagipmoutboxentryid-canonical-property
            string PR_IPM_OUTBOX_ENTRYID = "http://schemas.microsoft.com/mapi/proptag/0x35E20102";

            object binResult = parent.Store.PropertyAccessor.GetProperty(PR_IPM_OUTBOX_ENTRYID);

            string entryIdString = parent.Store.PropertyAccessor.BinaryToString(binResult);

            if (parentEntryId == entryIdString)
            {
                return true;
            }

            return false;
        }
        #endregion
        #region InvalidateXXX
        internal void InvalidateAdxRibbonTabInspectorAppointment()
        {
            this.adxRibbonTabInspectorAppointment.Invalidate();
        }
        #endregion

        #region OutlookAppEvents_InspectorBeforeSize & InspectorBeforeMaximize & InspectorBeforeMinimize

        /// <summary>
        /// Shared by the size, maximize and minimize handlers below. They only start
        /// mInspectorBeforeSizeTimer, and the form is redrawn here once the timer fires. The timer
        /// is stopped first so one resize gives one redraw.
        /// </summary>
        private void ShowInspectorFormOnWindowResize()
        {
            this.mInspectorBeforeSizeTimer.Stop();
            ClassificationData classification = GetActiveInspectorAttribute();
            ShowInspectorForm(classification);
        }

        private void adxOutlookAppEvents1_InspectorBeforeSize(object sender, ADXHostActionEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "InspectorBeforeSize");
            this.mInspectorBeforeSizeTimer.Start();
        }

        private void adxOutlookAppEvents1_InspectorBeforeMaximize(object sender, ADXHostActionEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "InspectorBeforeMaximize");
            this.mInspectorBeforeSizeTimer.Start();
        }

        private void adxOutlookAppEvents1_InspectorBeforeMinimize(object sender, ADXHostActionEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "InspectorBeforeMinimize");
            this.mInspectorBeforeSizeTimer.Start();
        }
        #endregion

        /// <summary>
        /// Returns 0 when the Explorers collection cannot be read. The error is logged only at
        /// debug level.
        /// </summary>
        private int GetExplorersCount()
        {
            int count = 0;
            Explorers explorers = null;

            try
            {
                explorers = OutlookApp.Explorers;
                count = explorers.Count;
            }
            catch (Exception e)
            {
                if ((this.mLogLevel & LogLevel.DEBUG) != 0)
                {
                    WriteLog(LogLevel.EXCEPTION, "GetExplorersCount: " + e.Message);
                }
            }
            finally
            {
                if (explorers != null)
                {
                    Marshal.ReleaseComObject(explorers);
                }
            }
            return count;
        }

        /// <summary>
        /// Item details are logged only when debug logging is on. The event connection is always
        /// removed, whatever the log level.
        /// </summary>
        private void adxOutlookAppEvents1_InspectorClose(object sender, object inspector, string folderName)
        {
            if ((mLogLevel & LogLevel.DEBUG) != 0)
            {
                WriteLog(LogLevel.DEBUG, "InspectorClose, folderName = " + folderName);

                object item = ((Outlook.Inspector)inspector).CurrentItem;

                if (item != null)
                {
                    if (item is Outlook.MailItem)
                    {
                        if ((mLogLevel & LogLevel.DEBUG) != 0)
                        {
                            String prefixStr = "InspectorClose (MailItem):";
                            Outlook.MailItem mailItem = (Outlook.MailItem)item;

                            try
                            {
                                WriteLog(LogLevel.DEBUG, "            EntryID = " + mailItem.EntryID);
                            }
                            catch (Exception e2)
                            {
                                WriteLog(LogLevel.EXCEPTION, prefixStr + e2.Message);
                            }

                            try
                            {
                                WriteLog(LogLevel.DEBUG, "            Subject = " + mailItem.Subject);
                            }
                            catch (Exception e3)
                            {
                                WriteLog(LogLevel.EXCEPTION, prefixStr + e3.Message);
                            }
                        }
                    }
                    else if (item is Outlook.MeetingItem)
                    {
                        if ((mLogLevel & LogLevel.DEBUG) != 0)
                        {
                            String prefixStr = "InspectorClose (MeetingItem):";
                            Outlook.MeetingItem meetingItem = (Outlook.MeetingItem)item;

                            try
                            {
                                WriteLog(LogLevel.DEBUG, "            EntryID = " + meetingItem.EntryID);
                            }
                            catch (Exception e4)
                            {
                                WriteLog(LogLevel.EXCEPTION, prefixStr + e4.Message);
                            }

                            try
                            {
                                WriteLog(LogLevel.DEBUG, "            Subject = " + meetingItem.Subject);
                            }
                            catch (Exception e5)
                            {
                                WriteLog(LogLevel.EXCEPTION, prefixStr + e5.Message);
                            }
                        }
                    }
                    else if (item is Outlook.AppointmentItem)
                    {
                        if ((mLogLevel & LogLevel.DEBUG) != 0)
                        {
                            String prefixStr = "InspectorClose (AppointmentItem):";
                            Outlook.AppointmentItem appointmentItem = (Outlook.AppointmentItem)item;

                            try
                            {
                                WriteLog(LogLevel.DEBUG, "            EntryID = " + appointmentItem.EntryID);
                            }
                            catch (Exception e6)
                            {
                                WriteLog(LogLevel.EXCEPTION, prefixStr + e6.Message);
                            }

                            try
                            {
                                WriteLog(LogLevel.DEBUG, "            Subject = " + appointmentItem.Subject);
                            }
                            catch (Exception e7)
                            {
                                WriteLog(LogLevel.EXCEPTION, prefixStr + e7.Message);
                            }
                        }
                    }
                    else
                    {
                        WriteLog(LogLevel.DEBUG, "InspectorClose: unsupported item type");
                    }

                    // The item fetched for logging is released here because nothing else holds on
                    // to it.
                    Marshal.ReleaseComObject(item);
                }
                else
                {
                    WriteLog(LogLevel.DEBUG, "InspectorClose: *** object item is null ***");
                }
            }

            if (mInspectorItemEvents.IsConnected)
            {
                mInspectorItemEvents.RemoveConnection();
                WriteLog(LogLevel.DEBUG, "InspectorClose: InspectorItemEvents disconnected");
            }
        }

        #region Attachments
        /// <summary>
        /// Runs before Outlook adds an attachment. It cancels the add and shows the mislabeled
        /// popup when the file is a supported type that carries no label. Unsupported files, or
        /// files whose temporary path cannot be read, are allowed through.
        /// </summary>
        internal void BeforeAttachmentAdd(Microsoft.Office.Interop.Outlook.Attachment attachment, ADXCancelEventArgs e)
        {
            AttachmentInfo attInfo = GetAttachmentInfo(attachment);

            if (attInfo == null)
            {
                return;
            }

            // The same attachment info seen twice in a row is skipped, so one add is checked only
            // once. The cache is reset when an add is cancelled so the same file can be checked
            // again later.
            if ((mCachedAttachmentInfo != null) && (mCachedAttachmentInfo.IsSame(attInfo)))
            {
                return;
            }

            // cache the new attachment info
            mCachedAttachmentInfo = attInfo;

            string fullPath = String.Empty;
            try
            {
                // this hack doesn't work with older version of Outlook, so wrap it in a if()
                if (HostMajorVersion > 12)
                {
                    // GetTemporaryFilePath is reached by late-bound reflection and only on host
                    // major versions above 12. On older hosts, or on failure, the path stays empty
                    // and the check is skipped.
                    fullPath = attachment.GetType().InvokeMember("GetTemporaryFilePath", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetProperty, null, attachment, null) as string;
                }
            }
            catch (Exception e1)
            {
                WriteLog(LogLevel.EXCEPTION, "BeforeAttachmentAdd: - " + e1.Message);
            }

            if (fullPath == String.Empty)
            {
                return;
            }

            String attValue;
            bool handled = IsAttachmentSupportedAndClassified(fullPath, mClassificationCfgXml, out attValue);
            if (handled)
            {
                if (!String.IsNullOrEmpty(attValue))
                {
                    // This keeps the label on the cached info so later code can reuse it for the
                    // same attachment.
                    mCachedAttachmentInfo.classificationValue = attValue;
                }
                else
                {
                    e.Cancel = true;
                    mCachedAttachmentInfo = null;
                    String attLevelName = "Unclassified";

                    ShowMislabeledPopup(attInfo.fileName, attLevelName);
                }
            }
        }

        /// <summary>
        /// Returns the temporary file path Outlook holds for an attachment, or null when it is
        /// unavailable or the host major version is 12 or lower.
        /// </summary>
        private string GetAttachmentTemporaryFilePath(Microsoft.Office.Interop.Outlook.Attachment attachment)
        {
            String fullPath = null;
            try
            {
                // this hack doesn't work with older version of Outlook, so wrap it in a if()
                if (HostMajorVersion > 12)
                {
                    fullPath = attachment.GetType().InvokeMember("GetTemporaryFilePath", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetProperty, null, attachment, null) as string;
                }
            }
            catch (Exception e1)
            {
                WriteLog(LogLevel.EXCEPTION, "GetAttachmentTemporaryFilePath: " + e1.Message);
            }

            return fullPath;
        }

        /// <summary>
        /// Runs after an attachment is added. It records the attachment's label on attachInfo or,
        /// when the file is supported but unlabelled and mForceCorrectClassification is set,
        /// deletes the attachment and returns false. Returns true in every other case, including
        /// when scanning fails.
        /// </summary>
        internal bool AttachmentAdd(Microsoft.Office.Interop.Outlook.Attachment attachment, AttachmentInfo attachInfo)
        {
            bool rtnValue = true;
            try
            {
                String fullPath = GetAttachmentTemporaryFilePath(attachment);

                if (String.IsNullOrEmpty(fullPath))
                {
                    return rtnValue;
                }

                String attValue;
                bool handled = IsAttachmentSupportedAndClassified(fullPath, mClassificationCfgXml, out attValue);

                if (handled)
                {
                    if (!String.IsNullOrEmpty(attValue))
                    {
                        attachInfo.classificationValue = attValue;
                    }
                    else
                    {
                        if (mForceCorrectClassification)
                        {
                            try
                            {
                                // mAttachmentAddIsRunning stays true while Delete runs, so
                                // handlers triggered by the deletion can tell it comes from here.
                                // It is cleared after the outer try on every path except the early
                                // return above.
                                mAttachmentAddIsRunning = true;
                                attachment.Delete();
                                rtnValue = false;
                                String attLevelName = "Unclassified";
                                ShowMislabeledPopup(attachInfo.fileName, attLevelName);
                            }
                            catch (Exception e2)
                            {
                                WriteLog(LogLevel.EXCEPTION, "AttachmentAdd-1: " + e2.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "AttachmentAdd: " + e.Message);
            }

            mAttachmentAddIsRunning = false;
            return rtnValue;
        }

        /// <summary>
        /// Rebuilds attachmentInfoList from the item's current by-value attachments and returns
        /// true only when the list changed. On true, the ref list is replaced by a new list, or
        /// cleared when there are no attachments. On false, the caller's list is left as it was.
        /// Items other than mail, meeting or appointment return false straight away.
        /// </summary>
        internal bool UpdateAttachmentInfoList(object item, ref List<AttachmentInfo> attachmentInfoList, AttachmentInfo newlyAddedAttachInfo = null)
        {
            bool rtnValue = false;

            Outlook.AppointmentItem appointmentItem = null;
            Outlook.Attachments attachments = null;
            try
            {
                if (item is Outlook.MailItem)
                {
                    attachments = (item as Outlook.MailItem).Attachments;
                }
                else if (item is Outlook.MeetingItem)
                {
                    attachments = (item as Outlook.MeetingItem).Attachments;
                }
                else if (item is Outlook.AppointmentItem)
                {
                    attachments = (item as Outlook.AppointmentItem).Attachments;
                }
                else
                {
                    return false;
                }

                if (attachments != null && attachments.Count > 0)
                {
                    List<AttachmentInfo> newAttachmentInfoList = new List<AttachmentInfo>();

                    // Outlook collections are 1-based, so the loop runs from 1 to Count inclusive.
                    for (int i = 1; i <= attachments.Count; i++)
                    {
                        Outlook.Attachment attachment = null;
                        try
                        {
                            attachment = attachments[i];

                            // Only by-value attachments are tracked. Links, embedded items and
                            // other types are left out and so never affect the deduced
                            // classification.
                            if (attachment.Type == Outlook.OlAttachmentType.olByValue)
                            {
                                AttachmentInfo info = GetAttachmentInfo(attachment);
                                if (info != null)
                                {
                                    bool exist = false;
                                    foreach (AttachmentInfo infoFromAttachmentInfoList in attachmentInfoList)
                                    {
                                        // An attachment counts as already known when file name,
                                        // display name and size all match a cached entry. The
                                        // cached entry, with its stored classification, is reused,
                                        // so the file is not saved and scanned again.
                                        if ((infoFromAttachmentInfoList.fileName == info.fileName)
                                            && (infoFromAttachmentInfoList.displayName == info.displayName)
                                            && (infoFromAttachmentInfoList.size == info.size))
                                        {
                                            newAttachmentInfoList.Add(infoFromAttachmentInfoList);
                                            exist = true;
                                            break;
                                        }
                                    }

                                    if (!exist)
                                    {
                                        // New attachment - if this is a new attachment as a result of AttachmentAdd event, we already deduced the classification level, so just use it
                                        if (newlyAddedAttachInfo != null && newlyAddedAttachInfo.IsSame(info))
                                        {
                                            info.classificationValue = newlyAddedAttachInfo.classificationValue;
                                        }
                                        else
                                        {
                                            info.classificationValue = GetAttachmentClassification(attachment, info.callee);
                                        }

                                        newAttachmentInfoList.Add(info);
                                        rtnValue = true;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            WriteLog(LogLevel.EXCEPTION, "UpdateAttachmentInfoList-1: " + e.Message);
                        }
                        finally
                        {
                            if (attachment != null)
                            {
                                Marshal.ReleaseComObject(attachment);
                            }
                        }
                    }

                    // No new attachments but a different count means some were removed, which also
                    // counts as a change.
                    if (!rtnValue && attachmentInfoList.Count != newAttachmentInfoList.Count)
                    {
                        rtnValue = true;
                    }

                    if (rtnValue)
                    {
                        attachmentInfoList = newAttachmentInfoList;
                    }
                }
                else
                {
                    // no attachment
                    if (attachmentInfoList.Count > 0)
                    {
                        // This clears the caller's list in place rather than replacing it.
                        attachmentInfoList.Clear();
                        rtnValue = true;
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "UpdateAttachmentInfoList-2: " + e.Message);
            }
            finally
            {
                if (attachments != null)
                {
                    Marshal.ReleaseComObject(attachments);
                }

                if (appointmentItem != null)
                {
                    Marshal.ReleaseComObject(appointmentItem);
                }
            }

            if (rtnValue)
            {
                WriteLog(LogLevel.DEBUG, "UpdateAttachmentInfoList: Changed");
            }
            else
            {
                WriteLog(LogLevel.DEBUG, "UpdateAttachmentInfoList: Not Changed");
            }

            return rtnValue;
        }

        /// <summary>
        /// Picks the level with the lowest index among the attachments and the optional attribute,
        /// and returns String.Empty when none applies. Lower indexes are treated as taking
        /// precedence.
        /// </summary>
        internal String DeduceClassification(String attribute, List<AttachmentInfo> attachmentInfoList)
        {
            String selectedClassification = String.Empty;
            const int NOT_FOUND = -1;

            List<String> levels = GetClassificationLevels();
            int deducedIndex = DeduceAttachmentsClassificationIndex(attachmentInfoList, levels);

            if (attribute.Length > 0)
            {
                // see if global property is higher than the other attachments
                int attributeIndex = levels.IndexOf(attribute);
                // The attribute wins only when it is a known level with a lower index than the
                // attachments' result. If no attachment matched, deducedIndex is -1 and the
                // attribute is never taken.
                if ((attributeIndex >= 0) && (attributeIndex < deducedIndex))
                {
                    deducedIndex = attributeIndex;
                }
            }

            if (deducedIndex != NOT_FOUND)
            {
                selectedClassification = levels[deducedIndex];
            }

            return selectedClassification;
        }

        /// <summary>
        /// Returns the smallest index in classificationLevels found among the attachments'
        /// classification values, or -1 if none match. An attachment with an empty value or an
        /// unknown label is skipped. For example, with levels [A, B, C] and attachments labelled C
        /// and B, the result is 1.
        /// </summary>
        internal int DeduceAttachmentsClassificationIndex(List<AttachmentInfo> attachmentInfoList, List<String> classificationLevels)
        {
            // Starting one past the last valid index marks "nothing found yet", so any matching
            // label lowers it. The start value is mapped to -1 below.
            int deducedIndex = classificationLevels.Count;
            foreach (AttachmentInfo info in attachmentInfoList)
            {
                // A null classificationValue would throw here. Values set in this file are either
                // an attachment's label or String.Empty, never null.
                if (info.classificationValue.Length > 0)
                {
                    int attachmentIndex = classificationLevels.IndexOf(info.classificationValue);
                    if ((attachmentIndex >= 0) && (attachmentIndex < deducedIndex))
                    {
                        deducedIndex = attachmentIndex;
                    }
                }
            }

            if (deducedIndex == classificationLevels.Count)
            {
                deducedIndex = -1;
            }
            return deducedIndex;
        }

        /// <summary>
        /// Returns null when any attachment property cannot be read. Callers treat null as "skip
        /// this attachment".
        /// </summary>
        internal AttachmentInfo GetAttachmentInfo(Microsoft.Office.Interop.Outlook.Attachment attachment)
        {
            AttachmentInfo info = new AttachmentInfo();

            try
            {
                info.fileName = attachment.FileName;
                info.displayName = attachment.DisplayName;
                info.size = attachment.Size;
                info.callee = GetCallee(attachment.FileName);
            }
            catch (Exception)
            {
                info = null;
            }

            return info;
        }

        /// <summary>
        /// Saves the attachment into the add-in temp folder under its own file name, reads its
        /// label, then deletes the copy. Returns String.Empty, never null, when saving or scanning
        /// fails or no label is found.
        /// </summary>
        internal String GetAttachmentClassification(Microsoft.Office.Interop.Outlook.Attachment attachment, Callee callee)
        {
            String attachmentClassification = null;
            String tempFile = Path.Combine(mAddinTempFolder, Path.GetFileName(attachment.FileName));
            WriteLog(LogLevel.DEBUG, "GetAttachmentClassification: saving attach " + tempFile);

            try
            {
                attachment.SaveAsFile(tempFile);
                IsAttachmentSupportedAndClassified(tempFile, mClassificationCfgXml, out attachmentClassification);
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "GetAttachmentClassification: " + e.Message);
            }

            // The temporary copy is removed even when scanning threw, so files are not left in the
            // add-in temp folder.
            if (File.Exists(tempFile))
            {
                File.Delete(tempFile);
            }

            if (attachmentClassification == null)
            {
                attachmentClassification = String.Empty;
            }

            return attachmentClassification;
        }

        /// <summary>
        /// Picks the scanner by extension, ignoring case. .docx, .xlsx and .pptx map to OPC, .pdf
        /// maps to PDF, and anything else, including files with no extension, maps to Other.
        /// </summary>
        private Callee GetCallee(String fileName)
        {
            String ext = System.IO.Path.GetExtension(fileName);
            if (!String.IsNullOrEmpty(ext))
            {
                ext = ext.ToLower();
                if ((ext == ".docx") || (ext == ".xlsx") || (ext == ".pptx"))
                {
                    return Callee.OPC;
                }
                else if (ext == ".pdf")
                {
                    return Callee.PDF;
                }
            }

            return Callee.Other;
        }

        /// <summary>
        /// Lists every attachment of a mail, meeting or appointment with a type tag of "cloud",
        /// "item" or "file". Returns null when the item has no attachments or is another type.
        /// Attachments that fail to read are left out.
        /// </summary>
        private List<ATTACHMENT_INFO> GetAttachmentList(object item)
        {
            List<ATTACHMENT_INFO> attachmentList = null;
            // This numeric attachment type is tagged "cloud", and its PathName is reported as the
            // url.
            const Outlook.OlAttachmentType cloudAttachmentType = (Outlook.OlAttachmentType)7;

            Outlook.Attachments attachments = null;
            try
            {
                if (item is Outlook.MailItem)
                {
                    attachments = (item as Outlook.MailItem).Attachments;
                }
                else if (item is Outlook.MeetingItem)
                {
                    attachments = (item as Outlook.MeetingItem).Attachments;
                }
                else if (item is Outlook.AppointmentItem)
                {
                    attachments = (item as Outlook.AppointmentItem).Attachments;
                }

                if (attachments != null && attachments.Count > 0)
                {
                    attachmentList = new List<ATTACHMENT_INFO>();

                    for (int i = 1; i <= attachments.Count; i++)
                    {
                        Outlook.Attachment attachment = null;
                        try
                        {
                            attachment = attachments[i];
                            ATTACHMENT_INFO attachmentInfo = new ATTACHMENT_INFO();
                            attachmentInfo.name = attachment.FileName;
                            if (attachment.Type == cloudAttachmentType)
                            {
                                attachmentInfo.attachmentType = "cloud";
                                attachmentInfo.url = attachment.PathName;
                            }
                            else if (attachment.Type == Outlook.OlAttachmentType.olEmbeddeditem)
                            {
                                attachmentInfo.attachmentType = "item";
                            }
                            else
                            {
                                attachmentInfo.attachmentType = "file";
                            }
                            attachmentList.Add(attachmentInfo);
                        }
                        catch (Exception e)
                        {
                            WriteLog(LogLevel.EXCEPTION, "GetAttachmentList-1: " + e.Message);
                        }
                        finally
                        {
                            if (attachment != null)
                            {
                                Marshal.ReleaseComObject(attachment);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "GetAttachmentList: " + e.Message);
                return attachmentList;
            }
            finally
            {
                if (attachments != null)
                {
                    Marshal.ReleaseComObject(attachments);
                }
            }

            return attachmentList;
        }
        #endregion Attachments

        /// <summary>
        /// Posts one user classification event as multipart form data: Sid, AppId "ol" and an
        /// optional JsonContent part. The method returns only after the post finishes or is
        /// cancelled.
        /// </summary>
        private void PostUserClassificationEvent(String jsonData)
        {
            const String callerName = "PostUserClassificationEvent";
            WriteLog(LogLevel.DEBUG, callerName + " entered");

            try
            {
                // The event goes to a service on this machine, on the port held in mServerPort.
                // Any failure while building or sending the request is logged and never thrown to
                // the caller.
                var targetUrl = "https://localhost:" + this.mServerPort + "/api/v1/general/UserClassificationEvent";

                var formData = new MultipartFormDataContent();

                // Each form field is sent as raw UTF-8 bytes under its part name. Sid is the text
                // form of mSessionId.
                byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(mSessionId.ToString());
                formData.Add(new ByteArrayContent(strBytes, 0, strBytes.Length), "Sid");

                byte[] appIdBytes = System.Text.Encoding.UTF8.GetBytes("ol");
                formData.Add(new ByteArrayContent(appIdBytes, 0, appIdBytes.Length), "AppId");

                // The JsonContent part is added only when there is data. An empty string sends
                // just Sid and AppId, and a null jsonData throws, which the outer catch logs.
                if (jsonData.Length > 0)
                {
                    byte[] jsonBytes = System.Text.Encoding.UTF8.GetBytes(jsonData);
                    formData.Add(new ByteArrayContent(jsonBytes, 0, jsonBytes.Length), "JsonContent");
                }

                // The request is cancelled after 200 milliseconds and Wait blocks the calling
                // thread until it completes or is cancelled. A cancelled or failed post is only
                // logged, so a missing or slow local service costs this thread at most about 200
                // ms per event.
                CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(200);   // milliseconds

                // PostAsync is started with the cancellation token so that the timeout above also
                // covers sending the request, not just the wait.
                var networkTask = mHttpClient.PostAsync(targetUrl, formData, cts.Token);
                try
                {
                    networkTask.Wait();
                }
                catch (Exception e2)
                {
                    WriteLog(LogLevel.EXCEPTION, callerName + " (networkTask.Wait): " + e2.Message + " - This is most likely due to a timeout, which is normal.");
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, callerName + ": " + e.Message);
            }

            WriteLog(LogLevel.DEBUG, callerName + " exited");
        }
    }
}

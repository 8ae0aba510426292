/*
 * Handles item-level Outlook events for the item shown in an inspector window, and all real work
 * goes through the AddinModule passed to the constructor, which holds the shared state: log level,
 * subject flag, settings lock, cached attachment info and the explorer-side event object. Reply,
 * reply-all, forward and voting-response handlers copy the source item's classification onto the
 * newly created item. The attachment add and remove handlers record the change in the item's
 * attachment-info property, deduce a new label from the whole list, store it when it differs, and
 * refresh the inspector form. An add first has to pass the module's AttachmentAdd check, and
 * removals are ignored while the module's mAttachmentAddIsRunning flag is set. Most remaining
 * handlers only write debug log lines or are empty, and none of them sets the cancel argument.
 */
using System;
using System.Collections.Generic;

using Microsoft.Office.Interop.Outlook;
using AddinExpress.MSO;
using AddinExpress.OL;

namespace CyreVel
{
  /// <summary>
  /// The item these handlers act on is the base class's ItemObj, which may be a MailItem,
  /// MeetingItem or AppointmentItem; each handler tests the type before casting.
  /// </summary>
  internal class InspectorItemEventsClass : AddinExpress.MSO.ADXOutlookItemEvents
  {
    /// <summary>
    /// Module passed to the constructor; every handler reads settings and calls classification,
    /// attachment and UI helpers through it, and this class never releases it.
    /// </summary>
    private AddinModule mModule;
    /// <summary>
    /// Used to prefix log lines in the attachment and write handlers; the other handlers spell out
    /// the class name in their log text.
    /// </summary>
    private const string mLogPrefix = "InspectorItemEvents";

    #region ADXOutlookItemEvents implementation

    // *** InspectorItemEvents specific code ***
    public InspectorItemEventsClass(AddinModule module) 
      : base(module)
    {
      mModule = module;
    }

    public override void ProcessOpen(ADXCancelEventArgs e)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessOpen");
    }

    public override void ProcessRead()
    {
    }

    /// <summary>
    /// Copies the source item's classification onto the new reply item passed as response. Mail
    /// reads it in internet-header form, sent meetings in header form, unsent meetings and
    /// appointments through GetClassification. A null result means nothing is copied and the reply
    /// goes ahead unlabelled.
    /// </summary>
    public override void ProcessReply(object response, ADXCancelEventArgs e)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessReply");
      try
      {
        if (this.ItemObj is Microsoft.Office.Interop.Outlook.MailItem)
        {
          ClassificationData data = this.mModule.GetClassificationAsInternetHeader(this.ItemObj);
          if (data != null)
          {
            this.mModule.SetClassification(response, data);
            // The subject step via SetClassificationParent runs only when mSubjectEnabled is set,
            // and the appointment branch below never runs it.
            if (this.mModule.mSubjectEnabled)
            {
              this.mModule.SetClassificationParent(response, data.labelValue);
            }
          }
        }
        else if (this.ItemObj is Microsoft.Office.Interop.Outlook.MeetingItem)
        {
          ClassificationData data2 = null;
          // The Sent flag picks the source: a meeting that has been sent is read in header form,
          // one that has not is read from the item's own classification.
          if ((this.ItemObj as Microsoft.Office.Interop.Outlook.MeetingItem).Sent)
          {
            data2 = this.mModule.GetClassificationAsInternetHeader(this.ItemObj);
          }
          else
          {
            data2 = this.mModule.GetClassification(this.ItemObj);
          }
          if (data2 != null)
          {
            this.mModule.SetClassification(response, data2);
            if (this.mModule.mSubjectEnabled)
            {
              this.mModule.SetClassificationParent(response, data2.labelValue);
            }
          }
        }
        else if (this.ItemObj is Microsoft.Office.Interop.Outlook.AppointmentItem)
        {
          ClassificationData data3 = this.mModule.GetClassification(this.ItemObj);
          if (data3 != null)
          {
            this.mModule.SetClassification(response, data3);
          }
        }
      }
      catch (System.Exception ex)
      {
        // Only the message is logged; the reply item stays as far as it got, possibly classified
        // without the subject step.
        mModule.WriteLog(LogLevel.EXCEPTION, "InspectorItemEvents.ProcessReply: " + ex.Message);
      }


    }

    /// <summary>
    /// Same steps as ProcessReply applied to the reply-all item; a change to one handler should be
    /// made to the other as well.
    /// </summary>
    public override void ProcessReplyAll(object response, ADXCancelEventArgs e)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessReplyAll");
      try
      {
        if (this.ItemObj is Microsoft.Office.Interop.Outlook.MailItem)
        {
          ClassificationData data = this.mModule.GetClassificationAsInternetHeader(this.ItemObj);
          if (data != null)
          {
            this.mModule.SetClassification(response, data);
            if (this.mModule.mSubjectEnabled)
            {
              this.mModule.SetClassificationParent(response, data.labelValue);
            }
          }
        }
        else if (this.ItemObj is Microsoft.Office.Interop.Outlook.MeetingItem)
        {
          ClassificationData data2 = null;
          if ((this.ItemObj as Microsoft.Office.Interop.Outlook.MeetingItem).Sent)
          {
            data2 = this.mModule.GetClassificationAsInternetHeader(this.ItemObj);
          }
          else
          {
            data2 = this.mModule.GetClassification(this.ItemObj);
          }
          if (data2 != null)
          {
            this.mModule.SetClassification(response, data2);
            if (this.mModule.mSubjectEnabled)
            {
              this.mModule.SetClassificationParent(response, data2.labelValue);
            }
          }
        }
        else if (this.ItemObj is Microsoft.Office.Interop.Outlook.AppointmentItem)
        {
          ClassificationData data3 = this.mModule.GetClassification(this.ItemObj);
          if (data3 != null)
          {
            this.mModule.SetClassification(response, data3);
          }
        }
      }
      catch (System.Exception ex)
      {
        mModule.WriteLog(LogLevel.EXCEPTION, "InspectorItemEvents.ProcessReplyAll: " + ex.Message);
      }
    }

    /// <summary>
    /// Same classification copy as ProcessReply, but for mail it also carries the attachment-info
    /// list onto the forward.
    /// </summary>
    public override void ProcessForward(object forward, ADXCancelEventArgs e)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessForward");
      try
      {
        if (this.ItemObj is Microsoft.Office.Interop.Outlook.MailItem)
        {
          ClassificationData data = this.mModule.GetClassificationAsInternetHeader(this.ItemObj);
          if (data != null)
          {
            this.mModule.SetClassification(forward, data);
            if (this.mModule.mSubjectEnabled)
            {
              this.mModule.SetClassificationParent(forward, data.labelValue);
            }
            // Preserve AttachmentsInfo
            List<AttachmentInfo> attachments = this.mModule.GetAttachmentsInfoAsProperty(forward);
            // The list is read from the forward item itself and updated with null as the new
            // entry. It is written back only when UpdateAttachmentInfoList returns true, and only
            // for mail with a found classification.
            if (this.mModule.UpdateAttachmentInfoList(forward, ref attachments, null))
            {
              this.mModule.SetAttachmentsInfoAsProperty(forward, attachments);
            }
          }
        }
        else if (this.ItemObj is Microsoft.Office.Interop.Outlook.MeetingItem)
        {
          ClassificationData data2 = null;
          if ((this.ItemObj as Microsoft.Office.Interop.Outlook.MeetingItem).Sent)
          {
            data2 = this.mModule.GetClassificationAsInternetHeader(this.ItemObj);
          }
          else
          {
            data2 = this.mModule.GetClassification(this.ItemObj);
          }
          if (data2 != null)
          {
            this.mModule.SetClassification(forward, data2);
            if (this.mModule.mSubjectEnabled)
            {
              this.mModule.SetClassificationParent(forward, data2.labelValue);
            }
          }
        }
        else if (this.ItemObj is Microsoft.Office.Interop.Outlook.AppointmentItem)
        {
          ClassificationData data3 = this.mModule.GetClassification(this.ItemObj);
          if (data3 != null)
          {
            this.mModule.SetClassification(forward, data3);
          }
        }
      }
      catch (System.Exception ex)
      {
        mModule.WriteLog(LogLevel.EXCEPTION, "InspectorItemEvents.ProcessForward: " + ex.Message);
      }
    }

    /// <summary>
    /// Send is not checked or cancelled here; this handler only logs.
    /// </summary>
    public override void ProcessSend(ADXCancelEventArgs e)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessSend");
    }

    /// <summary>
    /// Records an added attachment and relabels the item. It logs the attachment's fields in debug
    /// mode and looks up its info, stopping if there is none. It stops for any type other than
    /// olByValue, and stops if the module's AttachmentAdd refuses it. If the explorer events are on
    /// the same item, it caches the info on the module. Finally it updates the stored list, deduces
    /// the label and refreshes the form.
    /// </summary>
    public override void ProcessAttachmentAdd(object attachment)
    {
      // The as-cast gives null when the argument is not an Attachment.
      Microsoft.Office.Interop.Outlook.Attachment pAttachment = attachment as Microsoft.Office.Interop.Outlook.Attachment;

      // LOG
      if ((mModule.mLogLevel & LogLevel.DEBUG) != 0)
      {
        string pLogInfo = mLogPrefix + ".ProcessAttachmentAdd:";
        // Each property is read in its own try, so a property that throws for this attachment only
        // loses its own field; the rest and the final debug line are still written.
        try { pLogInfo += " Index = " + pAttachment.Index.ToString(); }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(Index) - " + ex.Message); }
        try { pLogInfo += " Position = " + pAttachment.Position.ToString(); }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(Position) - " + ex.Message); }
        try { pLogInfo += " PathName = " + pAttachment.PathName; }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(PathName) - " + ex.Message); }
        try { pLogInfo += " FileName = " + pAttachment.FileName; }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(FileName) - " + ex.Message); }
        try { pLogInfo += " DisplayName = " + pAttachment.DisplayName; }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(DisplayName) - " + ex.Message); }
        try { pLogInfo += " Size = " + pAttachment.Size.ToString(); }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(Size) - " + ex.Message); }
        try { pLogInfo += " Type = " + pAttachment.Type.ToString(); }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentAdd(Type) - " + ex.Message); }
        mModule.WriteLog(LogLevel.DEBUG, pLogInfo);
      }

      AttachmentInfo thisAttachmentInfo = this.mModule.GetAttachmentInfo(pAttachment);
      // With no info, the module's cached attachment info is reset to null before returning, so no
      // value from an earlier add stays cached.
      if (thisAttachmentInfo == null)
      {
        mModule.mCachedAttachmentInfo = null;
        return;
      }
      // This return leaves the cache as it was, unlike the null-info case above.
      if (pAttachment.Type != OlAttachmentType.olByValue)
        return;

      // A refused attachment leaves both the stored list and the classification untouched.
      if (this.mModule.AttachmentAdd(pAttachment, thisAttachmentInfo) == false)
      {
        this.mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessAttachmentAdd: BLOCKED!");
        return;
      }

      // bFound becomes true only when the explorer events object is connected and its item is of
      // the same Outlook type with an equal EntryID string.
      bool bFound = false;
      if (this.mModule.mExplorerItemEvents.IsConnected)
      {
        if (this.ItemObj is Microsoft.Office.Interop.Outlook.MailItem)
        {
          if (this.mModule.mExplorerItemEvents.ItemObj is Microsoft.Office.Interop.Outlook.MailItem &&
            (this.ItemObj as Microsoft.Office.Interop.Outlook.MailItem).EntryID == (this.mModule.mExplorerItemEvents.ItemObj as Microsoft.Office.Interop.Outlook.MailItem).EntryID)
          {
            bFound = true;
          }
        }
        else if (this.ItemObj is Microsoft.Office.Interop.Outlook.MeetingItem)
        {
          if (this.mModule.mExplorerItemEvents.ItemObj is Microsoft.Office.Interop.Outlook.MeetingItem &&
            (this.ItemObj as Microsoft.Office.Interop.Outlook.MeetingItem).EntryID == (this.mModule.mExplorerItemEvents.ItemObj as Microsoft.Office.Interop.Outlook.MeetingItem).EntryID)
          {
            bFound = true;
          }
        }
        else if (this.ItemObj is Microsoft.Office.Interop.Outlook.AppointmentItem)
        {
          if (this.mModule.mExplorerItemEvents.ItemObj is Microsoft.Office.Interop.Outlook.AppointmentItem &&
            (this.ItemObj as Microsoft.Office.Interop.Outlook.AppointmentItem).EntryID == (this.mModule.mExplorerItemEvents.ItemObj as Microsoft.Office.Interop.Outlook.AppointmentItem).EntryID)
          {
            bFound = true;
          }
        }
      }

      if (bFound == true)
      {
        // The info is cached only on a match; otherwise mCachedAttachmentInfo keeps whatever it
        // already held.
        mModule.mCachedAttachmentInfo = thisAttachmentInfo;
        this.mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessAttachmentAdd: ExplorerItemEvents connected to this item");
      }

      try
      {
        // The classification is read before the list changes, so previousClassification is the
        // label from before this attachment.
        ClassificationData data = this.mModule.GetClassification(this.ItemObj);
        List<AttachmentInfo> attachments = this.mModule.GetAttachmentsInfoAsProperty(this.ItemObj);
        // When UpdateAttachmentInfoList returns false, nothing is written and data stays the
        // stored classification, or null, for the form call below.
        if (this.mModule.UpdateAttachmentInfoList(this.ItemObj, ref attachments, thisAttachmentInfo))
        {
          this.mModule.SetAttachmentsInfoAsProperty(this.ItemObj, attachments);
          string previousClassification = string.Empty;
          if (data != null)
          {
            previousClassification = data.labelValue;
          }

          // A new label is written only when the deduced value is non-empty and differs from the
          // previous one. For example, previous "A" and deduced "A" gives no write, deduced ""
          // gives no write, and deduced "B" gives a new label "B".
          string deducedClassificationValue = this.mModule.DeduceClassification(previousClassification, attachments);
          if (deducedClassificationValue.Length > 0 && previousClassification != deducedClassificationValue)
          {
            // The new object carries only labelName and labelValue; any other fields of the old
            // classification are not copied over.
            data = new ClassificationData();

            // The main label name is taken while holding the module's settings lock; keep any
            // further reads of mClassificationCfg inside it.
            lock (this.mModule.mSettingsLock)
            {
              data.labelName = this.mModule.mClassificationCfg.mainLabelName;
            }

            data.labelValue = deducedClassificationValue;

            this.mModule.SetClassification(this.ItemObj, data);
          }
        }

        // Runs whether or not the list changed, with the new label, the stored one, or null when
        // the item had none.
        this.mModule.ShowInspectorForm(data, false);
      }
      catch (System.Exception ex)
      {
        mModule.WriteLog(LogLevel.EXCEPTION, "InspectorItemEvents.ProcessAttachmentAdd: " + ex.Message);
      }
    }

    /// <summary>
    /// Recomputes the attachment list and label after a removal, but does nothing at all while the
    /// module's mAttachmentAddIsRunning flag is true: there is no log, no list update and no form
    /// refresh.
    /// </summary>
    public override void ProcessAttachmentRemove(object attachment)
    {
      if (this.mModule.mAttachmentAddIsRunning)
      {
        this.mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessAttachmentRemove: AttachmentAdd is running");
        return;
      }
        
      // LOG
      if ((mModule.mLogLevel & LogLevel.DEBUG) != 0)
      {
        // In debug mode this logs the removed attachment, then every attachment still on the item.
        Microsoft.Office.Interop.Outlook.Attachment pAttachment = attachment as Microsoft.Office.Interop.Outlook.Attachment;

        string pLogInfo = mLogPrefix + ".ProcessAttachmentRemove:";
        try { pLogInfo += " Index = " + pAttachment.Index.ToString(); }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Index) - " + ex.Message); }
        try { pLogInfo += " Position = " + pAttachment.Position.ToString(); }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Position) - " + ex.Message); }
        try { pLogInfo += " PathName = " + pAttachment.PathName; }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(PathName) - " + ex.Message); }
        try { pLogInfo += " FileName = " + pAttachment.FileName; }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(FileName) - " + ex.Message); }
        try { pLogInfo += " DisplayName = " + pAttachment.DisplayName; }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(DisplayName) - " + ex.Message); }
        try { pLogInfo += " Size = " + pAttachment.Size.ToString(); }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Size) - " + ex.Message); }
        try { pLogInfo += " Type = " + pAttachment.Type.ToString(); }
        catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Type) - " + ex.Message); }
        mModule.WriteLog(LogLevel.DEBUG, pLogInfo);

        mModule.WriteLog(LogLevel.DEBUG, "   List of attachments after remove:");
        AppointmentItem pItemAppointment = null;
        Attachments pAttachments = null;
        try
        {
          if (this.ItemObj is Microsoft.Office.Interop.Outlook.MailItem)
          {
            pAttachments = (this.ItemObj as MailItem).Attachments;
          }
          else if (this.ItemObj is Microsoft.Office.Interop.Outlook.MeetingItem)
          {
            pAttachments = (this.ItemObj as MeetingItem).Attachments;
          }
          else if (this.ItemObj is Microsoft.Office.Interop.Outlook.AppointmentItem)
          {
            pAttachments = (this.ItemObj as AppointmentItem).Attachments;
          }
          if (pAttachments != null)
          {
              // Outlook collections are 1-based, so the loop runs from 1 to Count inclusive.
              for (int iAttachment = 1; iAttachment <= pAttachments.Count; iAttachment++)
            {
              Microsoft.Office.Interop.Outlook.Attachment pAttachmentLister = pAttachments[iAttachment];
              {
                if (pAttachmentLister != null)
                {
                  string pLogLister = "                ";

                  try { pLogLister += " Index = " + pAttachmentLister.Index.ToString(); }
                  catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Index) - " + ex.Message); }
                  try { pLogLister += " Position = " + pAttachmentLister.Position.ToString(); }
                  catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Position) - " + ex.Message); }
                  try { pLogLister += " PathName = " + pAttachmentLister.PathName; }
                  catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(PathName) - " + ex.Message); }
                  try { pLogLister += " FileName = " + pAttachmentLister.FileName; }
                  catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(FileName) - " + ex.Message); }
                  try { pLogLister += " DisplayName = " + pAttachmentLister.DisplayName; }
                  catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(DisplayName) - " + ex.Message); }
                  try { pLogLister += " Size = " + pAttachmentLister.Size.ToString(); }
                  catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Size) - " + ex.Message); }
                  try { pLogLister += " Type = " + pAttachmentLister.Type.ToString(); }
                  catch (System.Exception ex) { mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessAttachmentRemove(Type) - " + ex.Message); }
                  mModule.WriteLog(LogLevel.DEBUG, pLogLister);

                  // Each attachment fetched from the collection is released right after it is
                  // logged, so its COM reference is not held until garbage collection.
                  System.Runtime.InteropServices.Marshal.ReleaseComObject(pAttachmentLister);
                }
              }
            }
          }
        }
        catch (System.Exception ex)
        { this.mModule.WriteLog(LogLevel.EXCEPTION, "ProcessAttachmentRemove-1: " + ex.Message); }
        finally
        {
          // The finally block releases the Attachments collection even when listing throws
          // part-way.
          if (pAttachments != null)
          {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pAttachments);
          }
          if (pItemAppointment != null)
          {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pItemAppointment);
          }
        }
      }

      try
      {
        ClassificationData data = this.mModule.GetClassification(this.ItemObj);
        List<AttachmentInfo> attachments = this.mModule.GetAttachmentsInfoAsProperty(this.ItemObj);
        // The same update-deduce-store steps as in ProcessAttachmentAdd, but with null passed in
        // place of a new entry.
        if (this.mModule.UpdateAttachmentInfoList(this.ItemObj, ref attachments, null))
        {
          this.mModule.SetAttachmentsInfoAsProperty(this.ItemObj, attachments);
          string previousClassification = string.Empty;
          if (data != null)
          {
            previousClassification = data.labelValue;
          }

          string deducedClassificationValue = this.mModule.DeduceClassification(previousClassification, attachments);
          if (deducedClassificationValue.Length > 0 && previousClassification != deducedClassificationValue)
          {
            data = new ClassificationData();

            lock (this.mModule.mSettingsLock)
            {
              data.labelName = this.mModule.mClassificationCfg.mainLabelName;
            }

            data.labelValue = deducedClassificationValue;

            this.mModule.SetClassification(this.ItemObj, data);
          }
        }

        // As in the add handler, the form is refreshed with whatever data ends up holding,
        // including null.
        this.mModule.ShowInspectorForm(data, false);
      }
      catch (System.Exception ex)
      {
        mModule.WriteLog(LogLevel.EXCEPTION, "InspectorItemEvents.ProcessAttachmentRemove: " + ex.Message);
      }
    }

    public override void ProcessAttachmentRead(object attachment)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessAttachmentRead");
    }

    public override void ProcessBeforeAttachmentSave(object attachment, ADXCancelEventArgs e)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessBeforeAttachmentSave");
    }

    /// <summary>
    /// Empty, so recipient name checks are neither observed nor cancelled.
    /// </summary>
    public override void ProcessBeforeCheckNames(ADXCancelEventArgs e)
    {
    }

    public override void ProcessClose(ADXCancelEventArgs e)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessClose");
    }

    /// <summary>
    /// Labels voting replies. It returns unless the action is an Outlook Action with a non-empty
    /// name. The source classification, in header form, is copied only when the response is a
    /// MailItem whose VotingResponse equals that name. No subject step is done here.
    /// </summary>
    public override void ProcessCustomAction(object action, object response, ADXCancelEventArgs e)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessCustomAction");
      if (!(action is Microsoft.Office.Interop.Outlook.Action) || 
        string.IsNullOrEmpty((action as Microsoft.Office.Interop.Outlook.Action).Name))
      {
        return;
      }

      mModule.WriteLog(LogLevel.DEBUG, "Action name: " + (action as Microsoft.Office.Interop.Outlook.Action).Name);
      if (response is Microsoft.Office.Interop.Outlook.MailItem)
      {
        string votingResponse = (response as Microsoft.Office.Interop.Outlook.MailItem).VotingResponse;
        if (!string.IsNullOrEmpty(votingResponse) && 
          votingResponse == (action as Microsoft.Office.Interop.Outlook.Action).Name)
        {
          mModule.WriteLog(LogLevel.DEBUG, "This is a Voting Response: " + votingResponse);
          ClassificationData data = this.mModule.GetClassificationAsInternetHeader(this.ItemObj);
          if (data != null)
          {
            this.mModule.SetClassification(response, data);
          }
        }
      }
    }

    public override void ProcessCustomPropertyChange(string name)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessCustomPropertyChange: " + name);
    }

    public override void ProcessPropertyChange(string name)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessPropertyChange: " + name);
      // For appointments, a MeetingStatus change invalidates the appointment inspector ribbon tab,
      // so the ribbon's state is recomputed for the item's new meeting status.
      if ((this.ItemObj is AppointmentItem) && (name == "MeetingStatus"))
      {
        this.mModule.InvalidateAdxRibbonTabInspectorAppointment();
      }
    }

    /// <summary>
    /// Diagnostic only: with the DEBUG bit off it returns at once, otherwise it logs the item's
    /// Saved flag; the save itself is never blocked.
    /// </summary>
    public override void ProcessWrite(ADXCancelEventArgs e)
    {
      if ((mModule.mLogLevel & LogLevel.DEBUG) == 0)
      {
        return;
      }
      try
      {
        if (this.ItemObj is Microsoft.Office.Interop.Outlook.MailItem)
        {
          mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessWrite: Saved = " + (this.ItemObj as Microsoft.Office.Interop.Outlook.MailItem).Saved.ToString());
        }
        else if (this.ItemObj is Microsoft.Office.Interop.Outlook.MeetingItem)
        {
          mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessWrite: Saved = " + (this.ItemObj as Microsoft.Office.Interop.Outlook.MeetingItem).Saved.ToString());
        }
        else if (this.ItemObj is Microsoft.Office.Interop.Outlook.AppointmentItem)
        {
          mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessWrite: Saved = " + (this.ItemObj as Microsoft.Office.Interop.Outlook.AppointmentItem).Saved.ToString());
        }
      }
      catch (System.Exception ex)
      {
        mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessWrite: Saved - " + ex.Message);
      }
    }


    public override void ProcessBeforeDelete(object item, ADXCancelEventArgs e)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessBeforeDelete");
    }

    /// <summary>
    /// Empty, so attachments are never refused at this stage; checks happen after the add, in
    /// ProcessAttachmentAdd.
    /// </summary>
    public override void ProcessBeforeAttachmentAdd(object attachment, ADXCancelEventArgs e)
    {
    }

    public override void ProcessBeforeAttachmentPreview(object attachment, ADXCancelEventArgs e)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessBeforeAttachmentPreview");
    }

    public override void ProcessBeforeAttachmentRead(object attachment, ADXCancelEventArgs e)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessBeforeAttachmentRead");
    }

    public override void ProcessBeforeAttachmentWriteToTempFile(object attachment, ADXCancelEventArgs e)
    {
      // LOG
      if ((mModule.mLogLevel & LogLevel.DEBUG) == 0)
        return;
      Microsoft.Office.Interop.Outlook.Attachment pAttachment = attachment as Microsoft.Office.Interop.Outlook.Attachment;
      // All fields are read inside one try, so a single failing property loses the whole line,
      // unlike the per-field tries in the add and remove handlers.
      try
      {
        mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessBeforeAttachmentWriteToTempFile: Index = "
          + pAttachment.Index.ToString()
          + " Position = " + pAttachment.Position.ToString()
          + " PathName = " + pAttachment.PathName
          + " FileName = " + pAttachment.FileName
          + " DisplayName = " + pAttachment.DisplayName
          + " Size = " + pAttachment.Size.ToString()
          + " Type = " + pAttachment.Type.ToString());
      }
      catch (System.Exception ex)
      {
        mModule.WriteLog(LogLevel.EXCEPTION, "InspectorItemEvents.ProcessBeforeAttachmentWriteToTempFile: - " + ex.Message);
      }
    }

    public override void ProcessUnload()
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessUnload");
    }

    public override void ProcessBeforeAutoSave(ADXCancelEventArgs e)
    {
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessBeforeAutoSave");
    }

    public override void ProcessBeforeRead()
    {
    }

    /// <summary>
    /// Logs only, and only when the DEBUG bit is set.
    /// </summary>
    public override void ProcessAfterWrite()
    {
      // LOG
      if ((mModule.mLogLevel & LogLevel.DEBUG) == 0)
        return;
      mModule.WriteLog(LogLevel.DEBUG, "InspectorItemEvents.ProcessAfterWrite");
    }

    #endregion
  }
}

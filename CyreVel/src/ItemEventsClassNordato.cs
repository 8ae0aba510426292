/*
 * Handles Outlook item events, but only one of them does real work: before an attachment is added,
 * it checks by-value attachments against the module's classification rules. If the module reports
 * the attachment as mislabeled, it cancels the add and shows a popup. All state lives in the
 * shared AddinModule, which supplies the enforcement flag, the log level bitmask, logging, the
 * mislabel check and the popup. A few other events only write debug log lines, and the remaining
 * overrides have empty bodies.
 */
using System;
using AddinExpress.MSO;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CyreVel
{
    public class ItemEventsClassNordato : ADXOutlookItemEvents
    {
        /// <summary>
        /// Typed reference to the module that is also passed to the base constructor; every handler
        /// reads flags and calls helpers through it.
        /// </summary>
        private AddinModule mModule;
        /// <summary>
        /// Prefix on log lines so entries from these handlers can be told apart in the log.
        /// </summary>
        private const string mLogPrefix = "InspectorItemEvent";

        public ItemEventsClassNordato(AddinModule module) : base(module)
        {
            mModule = module;
        }

        public override void ProcessBeforeAttachmentAdd(object attachment, ADXCancelEventArgs e)
        {
            // With enforcement off, the attachment is added unchecked and nothing is logged.
            if (!mModule.mForceCorrectClassification)
            {
                return;
            }
            Outlook.Attachment att = attachment as Outlook.Attachment;

            // Debug logging is a bit test on the log level flags, so DEBUG can be enabled
            // alongside other levels.
            if ((mModule.mLogLevel & LogLevel.DEBUG) != 0)
            {
                string logLine = mLogPrefix + ".ProcessBeforeAttachmentAdd:";
                // Each attachment property is read in its own try, so a property that throws is
                // logged as an exception and left out, while the others still reach the debug line
                // written below.
                try
                {
                    logLine = logLine + " Index = " + att.Index.ToString();
                }
                catch (Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessBeforeAttachmentAdd(Index) - " + ex.Message);
                }
                try
                {
                    logLine = logLine + " Position = " + att.Position.ToString();
                }
                catch (Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessBeforeAttachmentAdd(Position) - " + ex.Message);
                }
                try
                {
                    logLine = logLine + " PathName = " + att.PathName;
                }
                catch (Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessBeforeAttachmentAdd(PathName) - " + ex.Message);
                }
                try
                {
                    logLine = logLine + " FileName = " + att.FileName;
                }
                catch (Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessBeforeAttachmentAdd(FileName) - " + ex.Message);
                }
                try
                {
                    logLine = logLine + " DisplayName = " + att.DisplayName;
                }
                catch (Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessBeforeAttachmentAdd(DisplayName) - " + ex.Message);
                }
                try
                {
                    logLine = logLine + " Size = " + att.Size.ToString();
                }
                catch (Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessBeforeAttachmentAdd(Size) - " + ex.Message);
                }
                try
                {
                    logLine = logLine + " Type = " + att.Type.ToString();
                }
                catch (Exception ex)
                {
                    mModule.WriteLog(LogLevel.EXCEPTION, mLogPrefix + ".ProcessBeforeAttachmentAdd(Type) - " + ex.Message);
                }
                mModule.WriteLog(LogLevel.DEBUG, logLine);
            }

            // Only by-value attachments, or those whose raw type value is 0, are checked; other
            // attachment types pass through. Any failure in the check is logged and leaves
            // e.Cancel untouched, so the attachment is then added.
            try
            {
                // Embedded attachments
                if (att.Type == Outlook.OlAttachmentType.olByValue || (int)att.Type == 0)
                {
                    // The name comes from FileName and falls back to DisplayName when FileName is
                    // null, empty or throws; reads that throw are silently ignored.
                    string attName = null;
                    try
                    {
                        attName = att.FileName;
                    }
                    catch (Exception) { }
                    if (attName == null || attName == String.Empty)
                    {
                        try
                        {
                            attName = att.DisplayName;
                        }
                        catch (Exception) { }
                    }
                    string attLabel;
                    // With no usable name the check is skipped and the add goes ahead; otherwise
                    // Mislabeled decides and hands back the label to report.
                    if (attName != null && attName != String.Empty && mModule.Mislabeled(att, attName, out attLabel))
                    {
                        // Cancelling stops Outlook from adding the attachment; the popup then
                        // reports the attachment name and the label.
                        e.Cancel = true;
                        mModule.ShowMislabeledPopup(attName, attLabel);
                    }
                }
            }
            catch (Exception ex)
            {
                mModule.WriteLog(LogLevel.EXCEPTION, "ProcessBeforeAttachmentAdd: " + ex.Message);
            }
        }

        /// <summary>
        /// Events with empty bodies are left unhandled.
        /// </summary>
        public override void ProcessOpen(ADXCancelEventArgs e) { }
        public override void ProcessRead() { }
        public override void ProcessReply(object response, ADXCancelEventArgs e) { }
        public override void ProcessReplyAll(object response, ADXCancelEventArgs e) { }

        public override void ProcessSend(ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessSend");
        }

        public override void ProcessAttachmentAdd(object attachment) { }
        public override void ProcessAttachmentRemove(object attachment) { }
        public override void ProcessAttachmentRead(object attachment) { }
        public override void ProcessBeforeAttachmentSave(object attachment, ADXCancelEventArgs e) { }
        public override void ProcessBeforeCheckNames(ADXCancelEventArgs e) { }
        public override void ProcessClose(ADXCancelEventArgs e) { }
        public override void ProcessCustomAction(object action, object response, ADXCancelEventArgs e) { }

        public override void ProcessCustomPropertyChange(string name)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessCustomPropertyChange: " + name);
        }

        public override void ProcessForward(object forward, ADXCancelEventArgs e) { }
        public override void ProcessPropertyChange(string name) { }

        public override void ProcessWrite(ADXCancelEventArgs e)
        {
            // Returns before touching the item unless DEBUG is on, so ItemObj is cast to a mail
            // item only when logging.
            if ((mModule.mLogLevel & LogLevel.DEBUG) == 0) return;
            Outlook._MailItem mailItem = (Outlook._MailItem)ItemObj;
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessWrite: Saved = " + mailItem.Saved.ToString());
        }

        public override void ProcessBeforeDelete(object item, ADXCancelEventArgs e) { }
        public override void ProcessBeforeAttachmentPreview(object attachment, ADXCancelEventArgs e) { }
        public override void ProcessBeforeAttachmentRead(object attachment, ADXCancelEventArgs e) { }
        public override void ProcessBeforeAttachmentWriteToTempFile(object attachment, ADXCancelEventArgs e) { }
        public override void ProcessUnload() { }
        public override void ProcessBeforeAutoSave(ADXCancelEventArgs e)
        {
            mModule.WriteLog(LogLevel.DEBUG, mLogPrefix + ".ProcessBeforeAutoSave");
        }
        public override void ProcessBeforeRead() { }
        public override void ProcessAfterWrite() { }
    }
}

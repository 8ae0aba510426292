// Stand-in for Add-in Express's ADXOutlookItemEvents and ADXOutlookItemsEvents (AddinExpress.MSO):
// an add-in derives from them and overrides Process*/Item* methods; ConnectTo attaches the object to
// one Outlook item's events (reply, forward, send, attachments, ...) or to one folder's items and
// folder events, and RemoveConnection detaches it. A handler's exception goes to the module's
// OnError, as in ADX.
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace AddinExpress.MSO
{
    public partial class ADXOutlookItemEvents : IDisposable
    {
        private readonly ADXAddinModule module;
        private Outlook.ItemEvents_10_Event source;

        public ADXOutlookItemEvents(ADXAddinModule module) { this.module = module; }

        /// <summary>The item connected to, or null.</summary>
        public object ItemObj { get; private set; }

        public bool IsConnected { get { return ItemObj != null; } }

        /// <summary>
        /// eventClassReleasesComObject is ignored. RemoveConnection only detaches handlers and
        /// releases no COM object, whereas ADX releases the item when this flag is true.
        /// </summary>
        public void ConnectTo(object anItem, bool eventClassReleasesComObject)
        {
            RemoveConnection();
            source = anItem as Outlook.ItemEvents_10_Event;
            if (source == null)
                throw new ArgumentException("The object has no item events.", "anItem");
            ItemObj = anItem;
            source.Open += OnOpen;
            source.Read += OnRead;
            source.Reply += OnReply;
            source.ReplyAll += OnReplyAll;
            source.Forward += OnForward;
            source.Send += OnSend;
            source.Write += OnWrite;
            source.Close += OnClose;
            source.AttachmentAdd += OnAttachmentAdd;
            source.AttachmentRemove += OnAttachmentRemove;
            source.AttachmentRead += OnAttachmentRead;
            source.BeforeAttachmentAdd += OnBeforeAttachmentAdd;
            source.BeforeAttachmentSave += OnBeforeAttachmentSave;
            source.BeforeAttachmentPreview += OnBeforeAttachmentPreview;
            source.BeforeAttachmentRead += OnBeforeAttachmentRead;
            source.BeforeAttachmentWriteToTempFile += OnBeforeAttachmentWriteToTempFile;
            source.BeforeCheckNames += OnBeforeCheckNames;
            source.CustomAction += OnCustomAction;
            source.CustomPropertyChange += OnCustomPropertyChange;
            source.PropertyChange += OnPropertyChange;
            source.BeforeDelete += OnBeforeDelete;
            source.Unload += OnUnload;
            source.BeforeAutoSave += OnBeforeAutoSave;
            source.BeforeRead += OnBeforeRead;
            source.AfterWrite += OnAfterWrite;
        }

        public void RemoveConnection()
        {
            if (source == null)
                return;
            source.Open -= OnOpen;
            source.Read -= OnRead;
            source.Reply -= OnReply;
            source.ReplyAll -= OnReplyAll;
            source.Forward -= OnForward;
            source.Send -= OnSend;
            source.Write -= OnWrite;
            source.Close -= OnClose;
            source.AttachmentAdd -= OnAttachmentAdd;
            source.AttachmentRemove -= OnAttachmentRemove;
            source.AttachmentRead -= OnAttachmentRead;
            source.BeforeAttachmentAdd -= OnBeforeAttachmentAdd;
            source.BeforeAttachmentSave -= OnBeforeAttachmentSave;
            source.BeforeAttachmentPreview -= OnBeforeAttachmentPreview;
            source.BeforeAttachmentRead -= OnBeforeAttachmentRead;
            source.BeforeAttachmentWriteToTempFile -= OnBeforeAttachmentWriteToTempFile;
            source.BeforeCheckNames -= OnBeforeCheckNames;
            source.CustomAction -= OnCustomAction;
            source.CustomPropertyChange -= OnCustomPropertyChange;
            source.PropertyChange -= OnPropertyChange;
            source.BeforeDelete -= OnBeforeDelete;
            source.Unload -= OnUnload;
            source.BeforeAutoSave -= OnBeforeAutoSave;
            source.BeforeRead -= OnBeforeRead;
            source.AfterWrite -= OnAfterWrite;
            source = null;
            ItemObj = null;
        }

        public void Dispose() { RemoveConnection(); }

        private void Run(Action a) { if (module != null) module.Guard(a); else a(); }

        private void Cancelable(ref bool cancel, Action<ADXCancelEventArgs> a)
        {
            ADXCancelEventArgs e = new ADXCancelEventArgs { Cancel = cancel };
            Run(() => a(e));
            cancel = e.Cancel;
        }

        private void OnOpen(ref bool cancel) { Cancelable(ref cancel, ProcessOpen); }
        private void OnRead() { Run(ProcessRead); }
        private void OnReply(object response, ref bool cancel) { Cancelable(ref cancel, e => ProcessReply(response, e)); }
        private void OnReplyAll(object response, ref bool cancel) { Cancelable(ref cancel, e => ProcessReplyAll(response, e)); }
        private void OnForward(object forward, ref bool cancel) { Cancelable(ref cancel, e => ProcessForward(forward, e)); }
        private void OnSend(ref bool cancel) { Cancelable(ref cancel, ProcessSend); }
        private void OnWrite(ref bool cancel) { Cancelable(ref cancel, ProcessWrite); }
        private void OnClose(ref bool cancel) { Cancelable(ref cancel, ProcessClose); }
        private void OnAttachmentAdd(Outlook.Attachment a) { Run(() => ProcessAttachmentAdd(a)); }
        private void OnAttachmentRemove(Outlook.Attachment a) { Run(() => ProcessAttachmentRemove(a)); }
        private void OnAttachmentRead(Outlook.Attachment a) { Run(() => ProcessAttachmentRead(a)); }
        private void OnBeforeAttachmentAdd(Outlook.Attachment a, ref bool cancel) { Cancelable(ref cancel, e => ProcessBeforeAttachmentAdd(a, e)); }
        private void OnBeforeAttachmentSave(Outlook.Attachment a, ref bool cancel) { Cancelable(ref cancel, e => ProcessBeforeAttachmentSave(a, e)); }
        private void OnBeforeAttachmentPreview(Outlook.Attachment a, ref bool cancel) { Cancelable(ref cancel, e => ProcessBeforeAttachmentPreview(a, e)); }
        private void OnBeforeAttachmentRead(Outlook.Attachment a, ref bool cancel) { Cancelable(ref cancel, e => ProcessBeforeAttachmentRead(a, e)); }
        private void OnBeforeAttachmentWriteToTempFile(Outlook.Attachment a, ref bool cancel) { Cancelable(ref cancel, e => ProcessBeforeAttachmentWriteToTempFile(a, e)); }
        private void OnBeforeCheckNames(ref bool cancel) { Cancelable(ref cancel, ProcessBeforeCheckNames); }
        private void OnCustomAction(object action, object response, ref bool cancel) { Cancelable(ref cancel, e => ProcessCustomAction(action, response, e)); }
        private void OnCustomPropertyChange(string name) { Run(() => ProcessCustomPropertyChange(name)); }
        private void OnPropertyChange(string name) { Run(() => ProcessPropertyChange(name)); }
        private void OnBeforeDelete(object item, ref bool cancel) { Cancelable(ref cancel, e => ProcessBeforeDelete(item, e)); }
        private void OnUnload() { Run(ProcessUnload); }
        private void OnBeforeAutoSave(ref bool cancel) { Cancelable(ref cancel, ProcessBeforeAutoSave); }
        private void OnBeforeRead() { Run(ProcessBeforeRead); }
        private void OnAfterWrite() { Run(ProcessAfterWrite); }

        public virtual void ProcessOpen(ADXCancelEventArgs e) { }
        public virtual void ProcessRead() { }
        public virtual void ProcessReply(object response, ADXCancelEventArgs e) { }
        public virtual void ProcessReplyAll(object response, ADXCancelEventArgs e) { }
        public virtual void ProcessForward(object forward, ADXCancelEventArgs e) { }
        public virtual void ProcessSend(ADXCancelEventArgs e) { }
        public virtual void ProcessWrite(ADXCancelEventArgs e) { }
        public virtual void ProcessClose(ADXCancelEventArgs e) { }
        public virtual void ProcessAttachmentAdd(object attachment) { }
        public virtual void ProcessAttachmentRemove(object attachment) { }
        public virtual void ProcessAttachmentRead(object attachment) { }
        public virtual void ProcessBeforeAttachmentAdd(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentSave(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentPreview(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentRead(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentWriteToTempFile(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeCheckNames(ADXCancelEventArgs e) { }
        public virtual void ProcessCustomAction(object action, object response, ADXCancelEventArgs e) { }
        public virtual void ProcessCustomPropertyChange(string name) { }
        public virtual void ProcessPropertyChange(string name) { }
        public virtual void ProcessBeforeDelete(object item, ADXCancelEventArgs e) { }
        public virtual void ProcessUnload() { }
        public virtual void ProcessBeforeAutoSave(ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeRead() { }
        public virtual void ProcessAfterWrite() { }
    }

    public partial class ADXOutlookItemsEvents : IDisposable
    {
        private readonly ADXAddinModule module;
        private Outlook.MAPIFolder folder;

        public ADXOutlookItemsEvents(ADXAddinModule module) { this.module = module; }

        /// <summary>The folder connected to, or null.</summary>
        public object FolderObj { get { return folder; } }

        public bool IsConnected { get { return folder != null; } }

        /// <summary>
        /// eventClassReleasesComObject is ignored here as well. No COM object is released on
        /// disconnect, unlike ADX with the flag set to true.
        /// </summary>
        public void ConnectTo(object aFolder, bool eventClassReleasesComObject)
        {
            RemoveConnection();
            folder = (Outlook.MAPIFolder)aFolder;
            folder.Items.ItemAdd += OnItemAdd;
            folder.Items.ItemChange += OnItemChange;
            folder.Items.ItemRemove += OnItemRemove;
            folder.BeforeItemMove += OnBeforeItemMove;
            folder.BeforeFolderMove += OnBeforeFolderMove;
        }

        public void RemoveConnection()
        {
            if (folder == null)
                return;
            folder.Items.ItemAdd -= OnItemAdd;
            folder.Items.ItemChange -= OnItemChange;
            folder.Items.ItemRemove -= OnItemRemove;
            folder.BeforeItemMove -= OnBeforeItemMove;
            folder.BeforeFolderMove -= OnBeforeFolderMove;
            folder = null;
        }

        public void Dispose() { RemoveConnection(); }

        private void Run(Action a) { if (module != null) module.Guard(a); else a(); }

        private void OnItemAdd(object item) { object f = folder; Run(() => ItemAdd(item, f)); }
        private void OnItemChange(object item) { object f = folder; Run(() => ItemChange(item, f)); }
        private void OnItemRemove() { object f = folder; Run(() => ItemRemove(f)); }

        private void OnBeforeItemMove(object item, Outlook.MAPIFolder moveTo, ref bool cancel)
        {
            ADXCancelEventArgs e = new ADXCancelEventArgs { Cancel = cancel };
            object f = folder;
            Run(() => BeforeItemMove(item, moveTo, f, e));
            cancel = e.Cancel;
        }

        private void OnBeforeFolderMove(Outlook.MAPIFolder moveTo, ref bool cancel)
        {
            ADXCancelEventArgs e = new ADXCancelEventArgs { Cancel = cancel };
            object f = folder;
            Run(() => BeforeFolderMove(moveTo, f, e));
            cancel = e.Cancel;
        }

        public virtual void ItemAdd(object item, object sourceFolder) { }
        public virtual void ItemChange(object item, object sourceFolder) { }
        public virtual void ItemRemove(object sourceFolder) { }
        public virtual void BeforeFolderMove(object moveTo, object sourceFolder, ADXCancelEventArgs e) { }
        public virtual void BeforeItemMove(object item, object moveTo, object sourceFolder, ADXCancelEventArgs e) { }
    }
}

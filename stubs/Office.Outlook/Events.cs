// Stands in for the event interfaces and delegates of Office's Outlook interop assembly
// (ApplicationEvents_11, InspectorsEvents, InspectorEvents_10, ExplorerEvents_10, ItemEvents_10,
// ItemsEvents, MAPIFolderEvents_12): the events Outlook raises on its application, windows, items
// and folders, with Outlook's argument lists.
namespace Microsoft.Office.Interop.Outlook
{
    public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);
    public delegate void ApplicationEvents_11_StartupEventHandler();
    public delegate void ApplicationEvents_11_QuitEventHandler();
    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);
    public delegate void InspectorEvents_10_ActivateEventHandler();
    public delegate void InspectorEvents_10_CloseEventHandler();
    public delegate void InspectorEvents_10_BeforeSizeEventHandler(ref bool Cancel);
    public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);
    public delegate void ExplorerEvents_10_ActivateEventHandler();
    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
    public delegate void ExplorerEvents_10_InlineResponseEventHandler(object Item);
    public delegate void ExplorerEvents_10_InlineResponseCloseEventHandler();
    public delegate void ExplorerEvents_10_BeforeFolderSwitchEventHandler(object NewFolder, ref bool Cancel);

    public delegate void ItemEvents_10_CancelEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_PlainEventHandler();
    public delegate void ItemEvents_10_ResponseEventHandler(object Response, ref bool Cancel);
    public delegate void ItemEvents_10_AttachmentEventHandler(Attachment Attachment);
    public delegate void ItemEvents_10_AttachmentCancelEventHandler(Attachment Attachment, ref bool Cancel);
    public delegate void ItemEvents_10_CustomActionEventHandler(object Action, object Response, ref bool Cancel);
    public delegate void ItemEvents_10_PropertyChangeEventHandler(string Name);
    public delegate void ItemEvents_10_BeforeDeleteEventHandler(object Item, ref bool Cancel);

    public delegate void ItemsEvents_ItemAddEventHandler(object Item);
    public delegate void ItemsEvents_ItemChangeEventHandler(object Item);
    public delegate void ItemsEvents_ItemRemoveEventHandler();
    public delegate void MAPIFolderEvents_12_BeforeFolderMoveEventHandler(MAPIFolder MoveTo, ref bool Cancel);
    public delegate void MAPIFolderEvents_12_BeforeItemMoveEventHandler(object Item, MAPIFolder MoveTo, ref bool Cancel);

    /// <summary>The events every Outlook item (mail, meeting, appointment) raises.</summary>
    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_CancelEventHandler Open;
        event ItemEvents_10_PlainEventHandler Read;
        event ItemEvents_10_ResponseEventHandler Reply;
        event ItemEvents_10_ResponseEventHandler ReplyAll;
        event ItemEvents_10_ResponseEventHandler Forward;
        event ItemEvents_10_CancelEventHandler Send;
        event ItemEvents_10_CancelEventHandler Write;
        event ItemEvents_10_CancelEventHandler Close;
        event ItemEvents_10_AttachmentEventHandler AttachmentAdd;
        event ItemEvents_10_AttachmentEventHandler AttachmentRemove;
        event ItemEvents_10_AttachmentEventHandler AttachmentRead;
        event ItemEvents_10_AttachmentCancelEventHandler BeforeAttachmentAdd;
        event ItemEvents_10_AttachmentCancelEventHandler BeforeAttachmentSave;
        event ItemEvents_10_AttachmentCancelEventHandler BeforeAttachmentPreview;
        event ItemEvents_10_AttachmentCancelEventHandler BeforeAttachmentRead;
        event ItemEvents_10_AttachmentCancelEventHandler BeforeAttachmentWriteToTempFile;
        event ItemEvents_10_CancelEventHandler BeforeCheckNames;
        event ItemEvents_10_CustomActionEventHandler CustomAction;
        event ItemEvents_10_PropertyChangeEventHandler CustomPropertyChange;
        event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
        event ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;
        event ItemEvents_10_PlainEventHandler Unload;
        event ItemEvents_10_CancelEventHandler BeforeAutoSave;
        event ItemEvents_10_PlainEventHandler BeforeRead;
        event ItemEvents_10_PlainEventHandler AfterWrite;
    }
}

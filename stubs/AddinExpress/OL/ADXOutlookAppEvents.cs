// Stand-in for Add-in Express's ADXOutlookAppEvents (AddinExpress.MSO): forwards the Outlook host
// stand-in's events -- application (ItemSend, Startup, Quit), inspectors (new, activate, close) and
// explorers (activate, selection change, inline response) -- to the add-in, in ADX's argument forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace AddinExpress.MSO
{
    public delegate void ADXOlItemSend_EventHandler(object sender, ADXOlItemSendEventArgs e);
    public delegate void ADXOlInspector_EventHandler(object sender, object inspector, string folderName);
    public delegate void ADXOlExplorer_EventHandler(object sender, object explorer);
    public delegate void ADXOlExplorerInlineResponse_EventHandler(object sender, object itemObject);
    public delegate void ADXOlExplorerInlineResponseCloseEx_EventHandler(object sender, object explorer);
    public delegate void ADXOlInspectorBeforeAction_EventHandler(object sender, ADXHostActionEventArgs e);

    public partial class ADXOlItemSendEventArgs : EventArgs
    {
        public ADXOlItemSendEventArgs(object item, bool cancel) { Item = item; Cancel = cancel; }
        public object Item { get; private set; }
        public bool Cancel { get; set; }
    }

    public partial class ADXOutlookAppEvents : ADXAppEventsBase
    {
        private readonly Dictionary<Outlook.Inspector, Action[]> inspectorHandlers = new Dictionary<Outlook.Inspector, Action[]>();

        public ADXOutlookAppEvents() { }
        public ADXOutlookAppEvents(IContainer container) : base(container) { }

        /// <summary>Which Outlook events the component listens to (kept from the designer; all are forwarded).</summary>
        public HandledOutlookEvents HandleEvents { get; set; }

        [Serializable]
        public partial class HandledOutlookEvents
        {
            public bool ApplicationEvents = true;
            public bool ExplorerEvents = true;
            public bool InspectorEvents = true;
        }

        public event ADXOlItemSend_EventHandler ItemSend;
        public event EventHandler Startup;
        public event EventHandler Quit;
        public event ADXOlInspector_EventHandler NewInspector;
        public event ADXOlInspector_EventHandler InspectorActivate;
        public event ADXOlInspector_EventHandler InspectorClose;
        public event ADXOlInspectorBeforeAction_EventHandler InspectorBeforeSize;
        public event ADXOlInspectorBeforeAction_EventHandler InspectorBeforeMaximize;
        public event ADXOlInspectorBeforeAction_EventHandler InspectorBeforeMinimize;
        public event ADXOlExplorer_EventHandler ExplorerActivate;
        public event ADXOlExplorer_EventHandler ExplorerSelectionChange;
        public event ADXOlExplorerInlineResponse_EventHandler ExplorerInlineResponse;
        public event ADXOlExplorerInlineResponseCloseEx_EventHandler ExplorerInlineResponseCloseEx;

        protected override void Subscribe(object application)
        {
            Outlook.Application app = (Outlook.Application)application;
            app.ItemSend += OnItemSend;
            app.Startup += OnStartup;
            app.Quit += OnQuit;
            app.Inspectors.NewInspector += OnNewInspector;
            // Only explorers open at subscription are hooked, so explorers opened later raise none
            // of these events here, unlike ADX.
            foreach (Outlook.Explorer explorer in app.Explorers)
            {
                Outlook.Explorer x = explorer;
                x.Activate_ += () => Raise(() => { if (ExplorerActivate != null) ExplorerActivate(this, x); });
                x.SelectionChange += () => Raise(() => { if (ExplorerSelectionChange != null) ExplorerSelectionChange(this, x); });
                x.InlineResponse += item => Raise(() => { if (ExplorerInlineResponse != null) ExplorerInlineResponse(this, item); });
                x.InlineResponseClose += () => Raise(() => { if (ExplorerInlineResponseCloseEx != null) ExplorerInlineResponseCloseEx(this, x); });
            }
        }

        protected override void Unsubscribe(object application)
        {
            Outlook.Application app = (Outlook.Application)application;
            app.ItemSend -= OnItemSend;
            app.Startup -= OnStartup;
            app.Quit -= OnQuit;
            app.Inspectors.NewInspector -= OnNewInspector;
        }

        private void OnItemSend(object item, ref bool cancel)
        {
            ADXOlItemSendEventArgs e = new ADXOlItemSendEventArgs(item, cancel);
            Raise(() => { if (ItemSend != null) ItemSend(this, e); });
            cancel = e.Cancel;
        }

        private void OnStartup() { Raise(() => { if (Startup != null) Startup(this, EventArgs.Empty); }); }

        private void OnQuit() { Raise(() => { if (Quit != null) Quit(this, EventArgs.Empty); }); }

        private void OnNewInspector(Outlook.Inspector inspector)
        {
            Outlook.MAPIFolder parent = ((Outlook.OutlookItem)inspector.CurrentItem).Parent as Outlook.MAPIFolder;
            string folder = parent != null ? parent.Name : string.Empty;
            Outlook.InspectorEvents_10_ActivateEventHandler activate = () => Raise(() => { if (InspectorActivate != null) InspectorActivate(this, inspector, folder); });
            Outlook.InspectorEvents_10_BeforeSizeEventHandler size = (ref bool c) => Raise(() => { if (InspectorBeforeSize != null) InspectorBeforeSize(this, new ADXHostActionEventArgs(inspector)); });
            Outlook.InspectorEvents_10_BeforeSizeEventHandler maximize = (ref bool c) => Raise(() => { if (InspectorBeforeMaximize != null) InspectorBeforeMaximize(this, new ADXHostActionEventArgs(inspector)); });
            Outlook.InspectorEvents_10_BeforeSizeEventHandler minimize = (ref bool c) => Raise(() => { if (InspectorBeforeMinimize != null) InspectorBeforeMinimize(this, new ADXHostActionEventArgs(inspector)); });
            inspector.BeforeSize += size;
            inspector.BeforeMaximize += maximize;
            inspector.BeforeMinimize += minimize;
            Outlook.InspectorEvents_10_CloseEventHandler close = null;
            close = () =>
            {
                inspector.Activate_ -= activate;
                inspector.BeforeSize -= size;
                inspector.BeforeMaximize -= maximize;
                inspector.BeforeMinimize -= minimize;
                inspector.Close_ -= close;
                Raise(() => { if (InspectorClose != null) InspectorClose(this, inspector, folder); });
            };
            inspector.Activate_ += activate;
            inspector.Close_ += close;
            Raise(() => { if (NewInspector != null) NewInspector(this, inspector, folder); });
        }
    }
}

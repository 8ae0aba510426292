// Stand-in for Add-in Express's application-events components (AddinExpress.MSO): the common base
// and the event types all hosts share. Each host's events component (ADXPowerPointAppEvents,
// ADXExcelAppEvents, ...) derives from ADXAppEventsBase and forwards the host stand-in's events when
// the module connects it to the application.
using System;
using System.ComponentModel;

namespace AddinExpress.MSO
{
    public delegate void ADXHostActiveObject_EventHandler(object sender, object hostObj);
    public delegate void ADXHostWindow_EventHandler(object sender, object hostObj, object window);
    public delegate void ADXHostBeforeAction_EventHandler(object sender, ADXHostBeforeActionEventArgs e);
    public delegate void ADXHostBeforeSave_EventHandler(object sender, ADXHostBeforeSaveEventArgs e);

    public partial class ADXHostActionEventArgs : EventArgs
    {
        public ADXHostActionEventArgs(object hostObject) { HostObject = hostObject; }
        public object HostObject { get; private set; }
    }

    public partial class ADXHostBeforeActionEventArgs : ADXHostActionEventArgs
    {
        public ADXHostBeforeActionEventArgs(object hostObject, bool cancel) : base(hostObject) { Cancel = cancel; }
        public bool Cancel { get; set; }
    }

    public partial class ADXHostBeforeSaveEventArgs : ADXHostBeforeActionEventArgs
    {
        public ADXHostBeforeSaveEventArgs(object hostObject, bool saveAsUI, bool cancel) : base(hostObject, cancel) { SaveAsUI = saveAsUI; }
        public bool SaveAsUI { get; private set; }
    }

    public abstract partial class ADXAppEventsBase : Component
    {
        protected ADXAppEventsBase() { }

        protected ADXAppEventsBase(IContainer container) { container.Add(this); }

        /// <summary>The module this component belongs to, once connected.</summary>
        protected ADXAddinModule Module { get; private set; }

        /// <summary>The host application, once connected.</summary>
        protected object Application { get; private set; }

        public bool IsConnected { get { return Application != null; } }

        internal void ConnectTo(ADXAddinModule module, object application)
        {
            Module = module;
            Application = application;
            Subscribe(application);
        }

        internal void Disconnect()
        {
            if (Application != null) Unsubscribe(Application);
            Application = null;
        }

        /// <summary>Attach to the host application's events.</summary>
        protected abstract void Subscribe(object application);

        protected abstract void Unsubscribe(object application);

        /// <summary>Runs an add-in handler the way ADX does: its exception goes to the module's OnError.</summary>
        protected void Raise(Action action)
        {
            if (Module != null) Module.Guard(action); else action();
        }
    }
}

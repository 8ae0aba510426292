// Stand-in for Add-in Express's ADXPowerPointAppEvents (AddinExpress.MSO): forwards the PowerPoint
// host stand-in's application events (Microsoft.Office.Interop.PowerPoint.Application) to the
// add-in, in ADX's argument forms.
using System;
using System.ComponentModel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace AddinExpress.MSO
{
    public delegate void ADXPowerPointPresentationBeforeClose_EventHandler(object sender, ADXPowerPointPresentationBeforeCloseEventArgs e);

    public partial class ADXPowerPointPresentationBeforeCloseEventArgs : EventArgs
    {
        public ADXPowerPointPresentationBeforeCloseEventArgs(object presentation, bool cancel) { Presentation = presentation; Cancel = cancel; }
        public object Presentation { get; private set; }
        public bool Cancel { get; set; }
    }

    public partial class ADXPowerPointAppEvents : ADXAppEventsBase
    {
        public ADXPowerPointAppEvents() { }
        public ADXPowerPointAppEvents(IContainer container) : base(container) { }

        public event ADXHostActiveObject_EventHandler PresentationOpen;
        public event ADXHostActiveObject_EventHandler NewPresentation;
        public event ADXHostActiveObject_EventHandler PresentationPrint;
        public event ADXHostActiveObject_EventHandler PresentationSave;
        public event ADXHostActiveObject_EventHandler PresentationClose;
        public event ADXHostBeforeAction_EventHandler PresentationBeforeSave;
        public event ADXPowerPointPresentationBeforeClose_EventHandler PresentationBeforeClose;
        public event ADXHostWindow_EventHandler WindowActivate;
        public event ADXHostWindow_EventHandler WindowDeactivate;
        public event EventHandler CommandBarsUpdate;

        protected override void Subscribe(object application)
        {
            PowerPoint.Application app = (PowerPoint.Application)application;
            app.PresentationOpen += OnPresentationOpen;
            app.NewPresentation += OnNewPresentation;
            app.PresentationPrint += OnPresentationPrint;
            app.PresentationSave += OnPresentationSave;
            app.PresentationClose += OnPresentationClose;
            app.PresentationBeforeSave += OnPresentationBeforeSave;
            app.PresentationBeforeClose += OnPresentationBeforeClose;
            app.WindowActivate += OnWindowActivate;
            app.WindowDeactivate += OnWindowDeactivate;
            app.CommandBarsUpdate += OnCommandBarsUpdate;
        }

        protected override void Unsubscribe(object application)
        {
            PowerPoint.Application app = (PowerPoint.Application)application;
            app.PresentationOpen -= OnPresentationOpen;
            app.NewPresentation -= OnNewPresentation;
            app.PresentationPrint -= OnPresentationPrint;
            app.PresentationSave -= OnPresentationSave;
            app.PresentationClose -= OnPresentationClose;
            app.PresentationBeforeSave -= OnPresentationBeforeSave;
            app.PresentationBeforeClose -= OnPresentationBeforeClose;
            app.WindowActivate -= OnWindowActivate;
            app.WindowDeactivate -= OnWindowDeactivate;
            app.CommandBarsUpdate -= OnCommandBarsUpdate;
        }

        private void OnPresentationOpen(PowerPoint.Presentation pres) { Raise(() => { if (PresentationOpen != null) PresentationOpen(this, pres); }); }
        private void OnNewPresentation(PowerPoint.Presentation pres) { Raise(() => { if (NewPresentation != null) NewPresentation(this, pres); }); }
        private void OnPresentationPrint(PowerPoint.Presentation pres) { Raise(() => { if (PresentationPrint != null) PresentationPrint(this, pres); }); }
        private void OnPresentationSave(PowerPoint.Presentation pres) { Raise(() => { if (PresentationSave != null) PresentationSave(this, pres); }); }
        private void OnPresentationClose(PowerPoint.Presentation pres) { Raise(() => { if (PresentationClose != null) PresentationClose(this, pres); }); }

        private void OnPresentationBeforeSave(PowerPoint.Presentation pres, ref bool cancel)
        {
            ADXHostBeforeActionEventArgs e = new ADXHostBeforeActionEventArgs(pres, cancel);
            Raise(() => { if (PresentationBeforeSave != null) PresentationBeforeSave(this, e); });
            cancel = e.Cancel;
        }

        private void OnPresentationBeforeClose(PowerPoint.Presentation pres, ref bool cancel)
        {
            ADXPowerPointPresentationBeforeCloseEventArgs e = new ADXPowerPointPresentationBeforeCloseEventArgs(pres, cancel);
            Raise(() => { if (PresentationBeforeClose != null) PresentationBeforeClose(this, e); });
            cancel = e.Cancel;
        }

        private void OnWindowActivate(PowerPoint.Presentation pres, PowerPoint.DocumentWindow wn) { Raise(() => { if (WindowActivate != null) WindowActivate(this, pres, wn); }); }
        private void OnWindowDeactivate(PowerPoint.Presentation pres, PowerPoint.DocumentWindow wn) { Raise(() => { if (WindowDeactivate != null) WindowDeactivate(this, pres, wn); }); }
        private void OnCommandBarsUpdate() { Raise(() => { if (CommandBarsUpdate != null) CommandBarsUpdate(this, EventArgs.Empty); }); }
    }
}

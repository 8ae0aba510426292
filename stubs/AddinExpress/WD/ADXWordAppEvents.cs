// Stand-in for Add-in Express's ADXWordAppEvents (AddinExpress.MSO): forwards the Word host
// stand-in's application events (Microsoft.Office.Interop.Word.Application) to the add-in, in ADX's
// argument forms.
using System;
using System.ComponentModel;
using Word = Microsoft.Office.Interop.Word;

namespace AddinExpress.MSO
{
    public partial class ADXWordAppEvents : ADXAppEventsBase
    {
        public ADXWordAppEvents() { }
        public ADXWordAppEvents(IContainer container) : base(container) { }

        public event ADXHostActiveObject_EventHandler DocumentOpen;
        public event ADXHostActiveObject_EventHandler NewDocument;
        public event ADXHostBeforeAction_EventHandler DocumentBeforeClose;
        public event ADXHostBeforeAction_EventHandler DocumentBeforePrint;
        public event ADXHostBeforeSave_EventHandler DocumentBeforeSave;
        public event EventHandler DocumentChange;
        public event ADXHostWindow_EventHandler WindowActivate;
        public event ADXHostWindow_EventHandler WindowDeactivate;
        public event ADXHostWindow_EventHandler WindowSize;
        public event EventHandler CommandBarsUpdate;

        protected override void Subscribe(object application)
        {
            Word.Application app = (Word.Application)application;
            app.DocumentOpen += OnDocumentOpen;
            app.NewDocument += OnNewDocument;
            app.DocumentBeforeClose += OnDocumentBeforeClose;
            app.DocumentBeforePrint += OnDocumentBeforePrint;
            app.DocumentBeforeSave += OnDocumentBeforeSave;
            app.DocumentChange += OnDocumentChange;
            app.WindowActivate += OnWindowActivate;
            app.WindowDeactivate += OnWindowDeactivate;
            app.WindowSize += OnWindowSize;
            app.CommandBarsUpdate += OnCommandBarsUpdate;
        }

        protected override void Unsubscribe(object application)
        {
            Word.Application app = (Word.Application)application;
            app.DocumentOpen -= OnDocumentOpen;
            app.NewDocument -= OnNewDocument;
            app.DocumentBeforeClose -= OnDocumentBeforeClose;
            app.DocumentBeforePrint -= OnDocumentBeforePrint;
            app.DocumentBeforeSave -= OnDocumentBeforeSave;
            app.DocumentChange -= OnDocumentChange;
            app.WindowActivate -= OnWindowActivate;
            app.WindowDeactivate -= OnWindowDeactivate;
            app.WindowSize -= OnWindowSize;
            app.CommandBarsUpdate -= OnCommandBarsUpdate;
        }

        private void OnDocumentOpen(Word.Document doc) { Raise(() => { if (DocumentOpen != null) DocumentOpen(this, doc); }); }
        private void OnNewDocument(Word.Document doc) { Raise(() => { if (NewDocument != null) NewDocument(this, doc); }); }

        private void OnDocumentBeforeClose(Word.Document doc, ref bool cancel)
        {
            ADXHostBeforeActionEventArgs e = new ADXHostBeforeActionEventArgs(doc, cancel);
            Raise(() => { if (DocumentBeforeClose != null) DocumentBeforeClose(this, e); });
            cancel = e.Cancel;
        }

        private void OnDocumentBeforePrint(Word.Document doc, ref bool cancel)
        {
            ADXHostBeforeActionEventArgs e = new ADXHostBeforeActionEventArgs(doc, cancel);
            Raise(() => { if (DocumentBeforePrint != null) DocumentBeforePrint(this, e); });
            cancel = e.Cancel;
        }

        private void OnDocumentBeforeSave(Word.Document doc, ref bool saveAsUI, ref bool cancel)
        {
            ADXHostBeforeSaveEventArgs e = new ADXHostBeforeSaveEventArgs(doc, saveAsUI, cancel);
            Raise(() => { if (DocumentBeforeSave != null) DocumentBeforeSave(this, e); });
            cancel = e.Cancel;
        }

        private void OnDocumentChange() { Raise(() => { if (DocumentChange != null) DocumentChange(this, EventArgs.Empty); }); }
        private void OnWindowActivate(Word.Document doc, Word.Window wn) { Raise(() => { if (WindowActivate != null) WindowActivate(this, doc, wn); }); }
        private void OnWindowDeactivate(Word.Document doc, Word.Window wn) { Raise(() => { if (WindowDeactivate != null) WindowDeactivate(this, doc, wn); }); }
        private void OnWindowSize(Word.Document doc, Word.Window wn) { Raise(() => { if (WindowSize != null) WindowSize(this, doc, wn); }); }
        private void OnCommandBarsUpdate(object sender, EventArgs args) { Raise(() => { if (CommandBarsUpdate != null) CommandBarsUpdate(this, EventArgs.Empty); }); }
    }
}

// Stand-in for Add-in Express's ADXExcelAppEvents (AddinExpress.MSO): forwards the Excel host
// stand-in's application events (Microsoft.Office.Interop.Excel.Application) to the add-in, in ADX's
// argument forms.
using System;
using System.ComponentModel;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddinExpress.MSO
{
    public delegate void ADXExcelWorkbookAfterSave_EventHandler(object sender, object hostObj, bool success);

    public partial class ADXExcelAppEvents : ADXAppEventsBase
    {
        public ADXExcelAppEvents() { }
        public ADXExcelAppEvents(IContainer container) : base(container) { }

        public event ADXHostActiveObject_EventHandler NewWorkbook;
        public event ADXHostActiveObject_EventHandler WorkbookOpen;
        public event ADXHostBeforeSave_EventHandler WorkbookBeforeSave;
        public event ADXExcelWorkbookAfterSave_EventHandler WorkbookAfterSave;
        public event ADXHostBeforeAction_EventHandler WorkbookBeforeClose;
        public event ADXHostBeforeAction_EventHandler WorkbookBeforePrint;
        public event ADXHostWindow_EventHandler WindowActivate;
        public event ADXHostWindow_EventHandler WindowDeactivate;
        public event ADXHostWindow_EventHandler WindowResize;

        protected override void Subscribe(object application)
        {
            Excel.Application app = (Excel.Application)application;
            app.NewWorkbook += OnNewWorkbook;
            app.WorkbookOpen += OnWorkbookOpen;
            app.WorkbookBeforeSave += OnWorkbookBeforeSave;
            app.WorkbookAfterSave += OnWorkbookAfterSave;
            app.WorkbookBeforeClose += OnWorkbookBeforeClose;
            app.WorkbookBeforePrint += OnWorkbookBeforePrint;
            app.WindowActivate += OnWindowActivate;
            app.WindowDeactivate += OnWindowDeactivate;
            app.WindowResize += OnWindowResize;
        }

        protected override void Unsubscribe(object application)
        {
            Excel.Application app = (Excel.Application)application;
            app.NewWorkbook -= OnNewWorkbook;
            app.WorkbookOpen -= OnWorkbookOpen;
            app.WorkbookBeforeSave -= OnWorkbookBeforeSave;
            app.WorkbookAfterSave -= OnWorkbookAfterSave;
            app.WorkbookBeforeClose -= OnWorkbookBeforeClose;
            app.WorkbookBeforePrint -= OnWorkbookBeforePrint;
            app.WindowActivate -= OnWindowActivate;
            app.WindowDeactivate -= OnWindowDeactivate;
            app.WindowResize -= OnWindowResize;
        }

        private void OnNewWorkbook(Excel.Workbook wb) { Raise(() => { if (NewWorkbook != null) NewWorkbook(this, wb); }); }
        private void OnWorkbookOpen(Excel.Workbook wb) { Raise(() => { if (WorkbookOpen != null) WorkbookOpen(this, wb); }); }

        private void OnWorkbookBeforeSave(Excel.Workbook wb, bool saveAsUI, ref bool cancel)
        {
            ADXHostBeforeSaveEventArgs e = new ADXHostBeforeSaveEventArgs(wb, saveAsUI, cancel);
            Raise(() => { if (WorkbookBeforeSave != null) WorkbookBeforeSave(this, e); });
            cancel = e.Cancel;
        }

        private void OnWorkbookAfterSave(Excel.Workbook wb, bool success) { Raise(() => { if (WorkbookAfterSave != null) WorkbookAfterSave(this, wb, success); }); }

        private void OnWorkbookBeforeClose(Excel.Workbook wb, ref bool cancel)
        {
            ADXHostBeforeActionEventArgs e = new ADXHostBeforeActionEventArgs(wb, cancel);
            Raise(() => { if (WorkbookBeforeClose != null) WorkbookBeforeClose(this, e); });
            cancel = e.Cancel;
        }

        private void OnWorkbookBeforePrint(Excel.Workbook wb, ref bool cancel)
        {
            ADXHostBeforeActionEventArgs e = new ADXHostBeforeActionEventArgs(wb, cancel);
            Raise(() => { if (WorkbookBeforePrint != null) WorkbookBeforePrint(this, e); });
            cancel = e.Cancel;
        }

        private void OnWindowActivate(Excel.Workbook wb, Excel.Window wn) { Raise(() => { if (WindowActivate != null) WindowActivate(this, wb, wn); }); }
        private void OnWindowDeactivate(Excel.Workbook wb, Excel.Window wn) { Raise(() => { if (WindowDeactivate != null) WindowDeactivate(this, wb, wn); }); }
        private void OnWindowResize(Excel.Workbook wb, Excel.Window wn) { Raise(() => { if (WindowResize != null) WindowResize(this, wb, wn); }); }
    }
}

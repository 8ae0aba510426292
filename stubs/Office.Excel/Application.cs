// Stand-in for Excel itself and its interop Application object (Microsoft.Office.Interop.Excel):
// holds the open workbooks and their windows, the active cell and the cell-edit mode, and raises
// Excel's application events. Besides the object model the add-in calls, it has the user's side
// (new, open, save, save as, close, print, switch window, edit a cell, group sheets): what Excel
// does when a user clicks, raising the same events in the same order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_NewWorkbookEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookOpenEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookBeforeSaveEventHandler(Workbook Wb, bool SaveAsUI, ref bool Cancel);
    public delegate void AppEvents_WorkbookAfterSaveEventHandler(Workbook Wb, bool Success);
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);
    public delegate void AppEvents_WorkbookBeforePrintEventHandler(Workbook Wb, ref bool Cancel);
    public delegate void AppEvents_WindowActivateEventHandler(Workbook Wb, Window Wn);
    public delegate void AppEvents_WindowDeactivateEventHandler(Workbook Wb, Window Wn);
    public delegate void AppEvents_WindowResizeEventHandler(Workbook Wb, Window Wn);

    public partial class Application
    {
        private static int nextHwnd = 0x20000;
        private bool interactive = true;
        private int newCount;

        public Application()
        {
            Workbooks = new Workbooks(this);
            Windows = new Windows();
            LanguageSettings = new LanguageSettings { Parent = this };
            WorksheetFunction = new WorksheetFunction();
            Hwnd = nextHwnd += 0x10;
            OfficeStandIn.Desktop.SetWindow(Hwnd, Caption, true);
        }

        public string Name { get { return "Microsoft Excel"; } }
        public string Version { get; set; } = "16.0";
        public string Caption { get { return ActiveWindow != null ? ActiveWindow.Caption + " - Excel" : "Excel"; } }
        public int Hwnd { get; private set; }
        public bool DisplayAlerts { get; set; } = true;
        public Workbooks Workbooks { get; private set; }
        public Windows Windows { get; private set; }
        public LanguageSettings LanguageSettings { get; private set; }
        public WorksheetFunction WorksheetFunction { get; private set; }

        /// <summary>The window the user works in; null when no workbook is open.</summary>
        public Window ActiveWindow { get; private set; }

        /// <summary>Null when no workbook is open, as in Excel.</summary>
        public Workbook ActiveWorkbook { get { return ActiveWindow == null ? null : ActiveWindow.Workbook; } }

        public object ActiveSheet { get { return ActiveWindow == null ? null : ActiveWindow.ActiveSheet; } }

        public Range ActiveCell { get { return ActiveWindow == null ? null : ActiveWindow.ActiveCell; } }

        public object Selection { get { return ActiveCell; } }

        public Sheets Sheets { get { return ActiveWorkbook == null ? null : ActiveWorkbook.Worksheets; } }

        /// <summary>True while the user types into a cell (the host's "edit" command until Enter).</summary>
        public bool CellEditMode { get; private set; }

        /// <summary>As in Excel, the object model refuses to change Interactive while a cell is being edited.</summary>
        public bool Interactive
        {
            get { return interactive; }
            set
            {
                if (CellEditMode) throw new COMException("Exception from HRESULT: 0x800AC472", unchecked((int)0x800AC472));
                interactive = value;
            }
        }

        public event AppEvents_NewWorkbookEventHandler NewWorkbook;
        public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
        public event AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;
        public event AppEvents_WorkbookAfterSaveEventHandler WorkbookAfterSave;
        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        public event AppEvents_WorkbookBeforePrintEventHandler WorkbookBeforePrint;
        public event AppEvents_WindowActivateEventHandler WindowActivate;
        public event AppEvents_WindowDeactivateEventHandler WindowDeactivate;
        public event AppEvents_WindowResizeEventHandler WindowResize;

        /// <summary>Asks the user whether to save changes before closing (Yes, No or Cancel). The host sets it; unset means No.</summary>
        public Func<Workbook, string> AskSaveChanges;

        /// <summary>Asks the user for a path in the Save As dialog; null cancels. The host sets it.</summary>
        public Func<Workbook, string> AskSaveAsPath;

        /// <summary>Excel's Save As dialog: the chosen path, or false when the user cancels.</summary>
        public object GetSaveAsFilename(object InitialFilename = null, object FileFilter = null, object FilterIndex = null, object Title = null, object ButtonText = null)
        {
            string path = AskSaveAsPath != null ? AskSaveAsPath(ActiveWorkbook) : null;
            return path == null ? (object)false : path;
        }

        // ------------------------------------------------------------ object model
        internal Workbook AddWorkbook()
        {
            newCount++;
            Workbook wb = new Workbook(this, "Book" + newCount);
            Workbooks.items.Add(wb);
            OpenWindow(wb);
            if (NewWorkbook != null) NewWorkbook(wb);
            return wb;
        }

        internal Workbook OpenWorkbook(string fileName)
        {
            string full = System.IO.Path.GetFullPath(fileName);
            foreach (Workbook open in Workbooks.items)
            {
                if (string.Equals(open.FullName, full, StringComparison.Ordinal)) { Activate(open.Window); return open; }
            }
            Workbook wb = new Workbook(this, null);
            wb.Load(full);
            Workbooks.items.Add(wb);
            OpenWindow(wb);
            if (WorkbookOpen != null) WorkbookOpen(wb);
            return wb;
        }

        private void OpenWindow(Workbook wb)
        {
            Window w = new Window(this, wb);
            wb.Window = w;
            Windows.items.Add(w);
            Activate(w);
        }

        /// <summary>Makes a window the active one, raising WindowDeactivate and WindowActivate.</summary>
        public void Activate(Window w)
        {
            if (ActiveWindow == w) return;
            Window old = ActiveWindow;
            CellEditMode = false;
            if (old != null && WindowDeactivate != null) WindowDeactivate(old.Workbook, old);
            ActiveWindow = w;
            OfficeStandIn.Desktop.SetWindow(Hwnd, Caption, true);
            if (w != null && WindowActivate != null) WindowActivate(w.Workbook, w);
        }

        /// <summary>Saves through Excel: WorkbookBeforeSave (which may cancel), the file in its format, then
        /// WorkbookAfterSave. False when cancelled.</summary>
        internal bool SaveWorkbook(Workbook wb, string path, XlFileFormat format, bool saveAsUI)
        {
            bool cancel = false;
            CellEditMode = false;
            if (WorkbookBeforeSave != null) WorkbookBeforeSave(wb, saveAsUI, ref cancel);
            if (cancel) return false;
            bool success = true;
            try
            {
                wb.Write(path, format);
            }
            catch (Exception)
            {
                success = false;
            }
            OfficeStandIn.Desktop.SetWindow(Hwnd, Caption, false);
            if (WorkbookAfterSave != null) WorkbookAfterSave(wb, success);
            return success;
        }

        /// <summary>Closes a workbook as Excel does: WorkbookBeforeClose (which may cancel), then the save
        /// prompt when it is unsaved, then the close. False when the close was cancelled.</summary>
        internal bool CloseWorkbook(Workbook wb, bool prompt)
        {
            bool cancel = false;
            if (WorkbookBeforeClose != null) WorkbookBeforeClose(wb, ref cancel);
            if (cancel) return false;
            if (prompt && !wb.Saved)
            {
                string answer = AskSaveChanges != null ? AskSaveChanges(wb) : "No";
                if (string.Equals(answer, "Cancel", StringComparison.OrdinalIgnoreCase)) return false;
                if (string.Equals(answer, "Yes", StringComparison.OrdinalIgnoreCase))
                {
                    if (wb.Path == null)
                    {
                        string path = AskSaveAsPath != null ? AskSaveAsPath(wb) : null;
                        if (path == null) return false;
                        if (!SaveWorkbook(wb, path, Workbook.FormatFor(path, wb.FileFormat), true)) return false;
                    }
                    else if (!SaveWorkbook(wb, wb.FullName, wb.FileFormat, false)) return false;
                }
            }
            Workbooks.items.Remove(wb);
            Windows.items.Remove(wb.Window);
            if (ActiveWindow == wb.Window)
            {
                Window old = ActiveWindow;
                CellEditMode = false;
                if (WindowDeactivate != null) WindowDeactivate(old.Workbook, old);
                ActiveWindow = null;
                OfficeStandIn.Desktop.SetWindow(Hwnd, Caption, false);
                if (Windows.items.Count > 0) Activate(Windows.items[Windows.items.Count - 1]);
            }
            return true;
        }

        /// <summary>Prints as Excel does: WorkbookBeforePrint (which may cancel), then the print. False when cancelled.</summary>
        internal bool PrintWorkbook(Workbook wb)
        {
            bool cancel = false;
            CellEditMode = false;
            if (WorkbookBeforePrint != null) WorkbookBeforePrint(wb, ref cancel);
            if (cancel) return false;
            wb.BuiltInProperties.SetValue("Last Print Date", DateTime.Now, MsoDocProperties.msoPropertyTypeDate);
            return true;
        }

        public void Quit()
        {
            foreach (Workbook wb in new List<Workbook>(Workbooks.items)) CloseWorkbook(wb, false);
        }

        // ------------------------------------------------------------ the user's side
        /// <summary>Host side: the user saves. Save As (saveAsUI, and Save of a workbook never saved) shows its dialog after
        /// WorkbookBeforeSave, as Excel does: path is what the user picks there, null to ask AskSaveAsPath. False when
        /// cancelled or failed.</summary>
        public bool UserSave(Workbook wb, string path, bool saveAsUI)
        {
            saveAsUI = saveAsUI || wb.Path == null;
            bool cancel = false;
            CellEditMode = false;
            if (WorkbookBeforeSave != null) WorkbookBeforeSave(wb, saveAsUI, ref cancel);
            if (cancel) return false;
            if (saveAsUI && path == null) path = AskSaveAsPath != null ? AskSaveAsPath(wb) : null;
            if (path == null && !saveAsUI) path = wb.FullName;
            bool success = false;
            if (path != null)
            {
                try
                {
                    wb.Write(path, saveAsUI ? Workbook.FormatFor(path, wb.FileFormat) : wb.FileFormat);
                    success = true;
                }
                catch (Exception)
                {
                }
            }
            OfficeStandIn.Desktop.SetWindow(Hwnd, Caption, false);
            if (WorkbookAfterSave != null) WorkbookAfterSave(wb, success);
            return success;
        }

        /// <summary>Host side: the user starts typing into the active cell.</summary>
        public void StartCellEdit()
        {
            if (ActiveWindow == null) throw new InvalidOperationException("No workbook is open");
            CellEditMode = true;
        }

        /// <summary>Host side: the user presses Enter (or Esc): the cell edit ends.</summary>
        public void EndCellEdit() { CellEditMode = false; }

        /// <summary>Host side: the user resizes the active window.</summary>
        public void ResizeActiveWindow()
        {
            if (ActiveWindow != null && WindowResize != null) WindowResize(ActiveWindow.Workbook, ActiveWindow);
        }

        /// <summary>Ends a cell edit when the sheet selection changes (Excel commits the typed value).</summary>
        internal void SelectionChanged() { CellEditMode = false; }
    }

    public partial class Workbooks : IEnumerable
    {
        internal readonly List<Workbook> items = new List<Workbook>();
        private readonly Application app;

        internal Workbooks(Application app) { this.app = app; }

        public Application Application { get { return app; } }

        public int Count { get { return items.Count; } }

        /// <summary>1-based index or the workbook's name.</summary>
        public Workbook this[object Index]
        {
            get
            {
                if (Index is int) return items[(int)Index - 1];
                foreach (Workbook wb in items)
                {
                    if (string.Equals(wb.Name, Convert.ToString(Index), StringComparison.OrdinalIgnoreCase)) return wb;
                }
                throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
            }
        }

        /// <summary>A new workbook (the user's File, New), raising NewWorkbook.</summary>
        public Workbook Add(object Template = null) { return app.AddWorkbook(); }

        /// <summary>Opens a saved workbook (the user's File, Open), raising WorkbookOpen.</summary>
        public Workbook Open(string Filename) { return app.OpenWorkbook(Filename); }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public partial class Windows : IEnumerable
    {
        internal readonly List<Window> items = new List<Window>();

        public int Count { get { return items.Count; } }

        /// <summary>1-based index or the window's caption.</summary>
        public Window this[object Index]
        {
            get
            {
                if (Index is int) return items[(int)Index - 1];
                foreach (Window w in items)
                {
                    if (string.Equals(Convert.ToString(w.Caption), Convert.ToString(Index), StringComparison.OrdinalIgnoreCase)) return w;
                }
                throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
            }
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>A workbook's window: its caption, the sheets selected in it (a group when several) and the active cell.</summary>
    public partial class Window
    {
        private readonly Application app;
        private readonly List<Worksheet> selected = new List<Worksheet>();

        internal Window(Application app, Workbook wb)
        {
            this.app = app;
            Workbook = wb;
            Worksheet first = (Worksheet)wb.Worksheets[1];
            selected.Add(first);
            ActiveCell = new Range(first, 1, 1, 1, 1);
        }

        public Application Application { get { return app; } }

        /// <summary>The workbook's name, as Excel shows it (late bound in the interop assembly).</summary>
        public object Caption { get { return Workbook.Name; } }

        public Workbook Workbook { get; private set; }

        public Worksheet ActiveSheet { get { return selected[0]; } }

        public Range ActiveCell { get; internal set; }

        public Sheets SelectedSheets { get { return new Sheets(Workbook, new List<Worksheet>(selected)); } }

        public void Activate() { app.Activate(this); }

        internal void Select(List<Worksheet> sheets)
        {
            selected.Clear();
            selected.AddRange(sheets);
            if (ActiveCell.Worksheet != sheets[0]) ActiveCell = new Range(sheets[0], 1, 1, 1, 1);
            app.SelectionChanged();
        }
    }

    /// <summary>COUNTA and the other worksheet functions the add-in calls.</summary>
    public partial class WorksheetFunction
    {
        /// <summary>Counts the non-empty cells of the ranges and values given (Type.Missing is skipped).</summary>
        public double CountA(object Arg1, params object[] rest)
        {
            List<object> args = new List<object> { Arg1 };
            args.AddRange(rest);
            double n = 0;
            foreach (object a in args)
            {
                if (a == null || a == Type.Missing) continue;
                Range r = a as Range;
                if (r != null) n += r.CountNonEmpty();
                else if (Convert.ToString(a).Length > 0) n++;
            }
            return n;
        }
    }
}

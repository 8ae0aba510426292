// Stand-in for PowerPoint itself and its interop Application object (Microsoft.Office.Interop.
// PowerPoint): holds the open presentations and their windows and raises PowerPoint's application
// events. Besides the object model the add-in calls, it has the user's side (New, Open, Save,
// SaveAs, Close, Print, Activate): what PowerPoint does when a user clicks, raising the same events
// in the same order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_PresentationOpenEventHandler(Presentation Pres);
    public delegate void EApplication_NewPresentationEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationPrintEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationSaveEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationBeforeSaveEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_PresentationBeforeCloseEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_WindowActivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void EApplication_WindowDeactivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void CommandBarsUpdateEventHandler();

    public partial class Application
    {
        public Application()
        {
            Presentations = new Presentations(this);
            Windows = new DocumentWindows();
            LanguageSettings = new LanguageSettings { Parent = this };
        }

        public string Name { get { return "Microsoft PowerPoint"; } }
        public string Version { get; set; } = "16.0";
        public string Caption { get { return ActiveWindow != null ? ActiveWindow.Caption + " - PowerPoint" : "PowerPoint"; } }
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public Presentations Presentations { get; private set; }
        public DocumentWindows Windows { get; private set; }
        public LanguageSettings LanguageSettings { get; private set; }

        /// <summary>The window the user works in; null when nothing is open.</summary>
        public DocumentWindow ActiveWindow { get; private set; }

        /// <summary>As in PowerPoint, asking for it with no presentation open fails.</summary>
        public Presentation ActivePresentation
        {
            get
            {
                if (ActiveWindow == null) throw new InvalidOperationException("No presentation is open");
                return ActiveWindow.Presentation;
            }
        }

        public event EApplication_PresentationOpenEventHandler PresentationOpen;
        public event EApplication_NewPresentationEventHandler NewPresentation;
        public event EApplication_PresentationPrintEventHandler PresentationPrint;
        public event EApplication_PresentationSaveEventHandler PresentationSave;
        public event EApplication_PresentationCloseEventHandler PresentationClose;
        public event EApplication_PresentationBeforeSaveEventHandler PresentationBeforeSave;
        public event EApplication_PresentationBeforeCloseEventHandler PresentationBeforeClose;
        public event EApplication_WindowActivateEventHandler WindowActivate;
        public event EApplication_WindowDeactivateEventHandler WindowDeactivate;
        /// <summary>The Office command bars' OnUpdate, raised when PowerPoint refreshes its UI after a user action.</summary>
        public event CommandBarsUpdateEventHandler CommandBarsUpdate;

        /// <summary>Asks the user whether to save changes before closing (Yes, No or Cancel). The host sets it; unset means No.</summary>
        public Func<Presentation, string> AskSaveChanges;

        /// <summary>Asks the user for a path in the Save As dialog; null cancels. The host sets it.</summary>
        public Func<Presentation, string> AskSaveAsPath;

        // ------------------------------------------------------------ object model
        internal Presentation AddPresentation(bool withWindow)
        {
            Presentation p = new Presentation(this, null);
            Presentations.items.Add(p);
            if (NewPresentation != null) NewPresentation(p);
            if (withWindow) OpenWindow(p);
            return p;
        }

        internal Presentation OpenPresentation(string fileName, bool readOnly, bool withWindow)
        {
            string full = System.IO.Path.GetFullPath(fileName);
            foreach (Presentation open in Presentations.items)
            {
                if (string.Equals(open.FullName, full, StringComparison.Ordinal)) { if (withWindow) Activate(open.Windows[1]); return open; }
            }
            Presentation p = new Presentation(this, full);
            p.ReadOnly = readOnly ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            Presentations.items.Add(p);
            if (PresentationOpen != null) PresentationOpen(p);
            if (withWindow) OpenWindow(p);
            return p;
        }

        private void OpenWindow(Presentation p)
        {
            DocumentWindow w = new DocumentWindow(this, p);
            p.Windows.items.Add(w);
            Windows.items.Add(w);
            Activate(w);
        }

        /// <summary>Makes a window the active one, raising WindowDeactivate and WindowActivate.</summary>
        public void Activate(DocumentWindow w)
        {
            if (ActiveWindow == w) return;
            DocumentWindow old = ActiveWindow;
            if (old != null && WindowDeactivate != null) WindowDeactivate(old.Presentation, old);
            ActiveWindow = w;
            if (w != null && WindowActivate != null) WindowActivate(w.Presentation, w);
        }

        /// <summary>Saves through PowerPoint: PresentationBeforeSave (which may cancel), for a presentation never
        /// saved the Save As dialog (path null), the file, PresentationSave. False when cancelled.</summary>
        internal bool SavePresentation(Presentation p, string path, bool asCopy)
        {
            bool cancel = false;
            if (!asCopy && PresentationBeforeSave != null) PresentationBeforeSave(p, ref cancel);
            if (cancel) return false;
            if (path == null)
            {
                path = AskSaveAsPath != null ? AskSaveAsPath(p) : null;
                if (path == null) return false;
            }
            p.WriteFile(path);
            if (!asCopy)
            {
                ((OfficeStandIn.DocumentStore)p).Path = System.IO.Path.GetFullPath(path);
                p.Changed = false;
                if (PresentationSave != null) PresentationSave(p);
            }
            return true;
        }

        /// <summary>Closes a presentation as PowerPoint does: PresentationBeforeClose (which may cancel), then the
        /// save prompt when it is unsaved, then the close. False when the close was cancelled.</summary>
        internal bool ClosePresentation(Presentation p, bool prompt)
        {
            bool cancel = false;
            if (PresentationBeforeClose != null) PresentationBeforeClose(p, ref cancel);
            if (cancel) return false;
            if (prompt && p.Changed)
            {
                string answer = AskSaveChanges != null ? AskSaveChanges(p) : "No";
                if (string.Equals(answer, "Cancel", StringComparison.OrdinalIgnoreCase)) return false;
                if (string.Equals(answer, "Yes", StringComparison.OrdinalIgnoreCase))
                {
                    if (!SavePresentation(p, ((OfficeStandIn.DocumentStore)p).Path, false)) return false;
                }
            }
            if (PresentationClose != null) PresentationClose(p);
            foreach (DocumentWindow w in p.Windows.items) Windows.items.Remove(w);
            Presentations.items.Remove(p);
            if (ActiveWindow != null && ActiveWindow.Presentation == p)
            {
                DocumentWindow old = ActiveWindow;
                if (WindowDeactivate != null) WindowDeactivate(old.Presentation, old);
                ActiveWindow = null;
                if (Windows.items.Count > 0) Activate(Windows.items[Windows.items.Count - 1]);
            }
            return true;
        }

        internal void PrintPresentation(Presentation p)
        {
            if (PresentationPrint != null) PresentationPrint(p);
        }

        public void Quit()
        {
            foreach (Presentation p in new List<Presentation>(Presentations.items)) ClosePresentation(p, false);
        }

        /// <summary>Host side: PowerPoint refreshes its command bars (after every user action).</summary>
        public void RaiseCommandBarsUpdate()
        {
            if (CommandBarsUpdate != null) CommandBarsUpdate();
        }
    }

    public partial class Presentations : IEnumerable
    {
        internal readonly List<Presentation> items = new List<Presentation>();
        private readonly Application app;

        internal Presentations(Application app) { this.app = app; }

        public int Count { get { return items.Count; } }

        public Application Application { get { return app; } }

        /// <summary>1-based index or the presentation's name.</summary>
        public Presentation this[object Index]
        {
            get
            {
                if (Index is int) return items[(int)Index - 1];
                foreach (Presentation p in items) if (p.Name == Convert.ToString(Index)) return p;
                throw new ArgumentException("No presentation " + Index);
            }
        }

        public Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            return app.AddPresentation(WithWindow != MsoTriState.msoFalse);
        }

        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            return app.OpenPresentation(FileName, ReadOnly != MsoTriState.msoFalse, WithWindow != MsoTriState.msoFalse);
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public partial class DocumentWindow
    {
        private readonly Application app;

        internal DocumentWindow(Application app, Presentation p)
        {
            this.app = app;
            Presentation = p;
            HWND = NextHandle++;
        }

        private static int NextHandle = 0x10010;

        public Presentation Presentation { get; private set; }

        public Application Application { get { return app; } }

        /// <summary>As PowerPoint shows it: the presentation's name.</summary>
        public string Caption { get { return Presentation.Name; } }

        public int HWND { get; private set; }

        public MsoTriState Active { get { return app.ActiveWindow == this ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }

        public PpWindowState WindowState { get; set; } = PpWindowState.ppWindowMaximized;

        public void Activate() { app.Activate(this); }

        public void Close() { app.ClosePresentation(Presentation, true); }
    }

    public partial class DocumentWindows : IEnumerable
    {
        internal readonly List<DocumentWindow> items = new List<DocumentWindow>();

        public int Count { get { return items.Count; } }

        /// <summary>1-based.</summary>
        public DocumentWindow this[int Index] { get { return items[Index - 1]; } }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}

// Stand-in for Word itself and its Application, Documents, Windows and Window objects
// (Microsoft.Office.Interop.Word). It holds the open documents, raises Word's application events
// (DocumentOpen, NewDocument, DocumentBeforeSave, DocumentBeforeClose, DocumentBeforePrint,
// DocumentChange, WindowActivate/Deactivate/Size) around what the user does, and the command-bar
// update Word raises after a command. The User* methods are what OfficeHost (playing the user) calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_DocumentOpenEventHandler(Document Doc);
    public delegate void ApplicationEvents4_NewDocumentEventHandler(Document Doc);
    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentBeforePrintEventHandler(Document Doc, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentBeforeSaveEventHandler(Document Doc, ref bool SaveAsUI, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentChangeEventHandler();
    public delegate void ApplicationEvents4_WindowActivateEventHandler(Document Doc, Window Wn);
    public delegate void ApplicationEvents4_WindowDeactivateEventHandler(Document Doc, Window Wn);
    public delegate void ApplicationEvents4_WindowSizeEventHandler(Document Doc, Window Wn);

    /// <summary>Word's answer to closing a changed document.</summary>
    public enum SaveChangesAnswer { Yes, No, Cancel }

    public partial class Application
    {
        internal readonly List<Document> documents = new List<Document>();
        internal Document active;
        internal Selection selection;
        internal int newCount;

        public Application()
        {
            DisplayAlerts = WdAlertLevel.wdAlertsAll;
            LanguageSettings = new LanguageSettings();
            WordBasic = new WordBasic();
        }

        public string Name { get { return "Microsoft Word"; } }

        /// <summary>
        /// Fixed in this stub; Word reports the version installed.
        /// </summary>
        public string Version { get { return "16.0"; } }

        public WdAlertLevel DisplayAlerts { get; set; }

        public LanguageSettings LanguageSettings { get; private set; }

        /// <summary>Late bound in the add-ins (IsAutosaveEvent).</summary>
        public object WordBasic { get; private set; }

        public Documents Documents { get { return new Documents(this); } }

        public Windows Windows { get { return new Windows(this); } }

        public Document ActiveDocument
        {
            get
            {
                if (active == null) throw new InvalidOperationException("This command is not available because no document is open.");
                return active;
            }
        }

        public Window ActiveWindow { get { return ActiveDocument.Window; } }

        public Selection Selection
        {
            get
            {
                if (active == null) throw new InvalidOperationException("This command is not available because no document is open.");
                if (selection == null || selection.Range.story.document != active) selection = new Selection(new Range(active.Body, 0, 0));
                return selection;
            }
        }

        public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        public event ApplicationEvents4_NewDocumentEventHandler NewDocument;
        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        public event ApplicationEvents4_DocumentBeforePrintEventHandler DocumentBeforePrint;
        public event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
        public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;
        public event ApplicationEvents4_WindowActivateEventHandler WindowActivate;
        public event ApplicationEvents4_WindowDeactivateEventHandler WindowDeactivate;
        public event ApplicationEvents4_WindowSizeEventHandler WindowSize;

        /// <summary>Office's CommandBars.OnUpdate, raised after each command the user gives.</summary>
        public event EventHandler CommandBarsUpdate;

        /// <summary>Host side: asked for a file name when a never-saved document is saved (null cancels).</summary>
        public Func<Document, string> SaveAsPrompt;

        /// <summary>Host side: asked when a changed document closes (Word's own "save changes?" prompt).</summary>
        public Func<Document, SaveChangesAnswer> SaveChangesPrompt;

        internal string AskSaveAsPath(Document doc) { return SaveAsPrompt == null ? null : SaveAsPrompt(doc); }

        // ---- what the user does (OfficeHost) ----

        public Document UserNew()
        {
            Document doc = new Document(this);
            documents.Add(doc);
            if (NewDocument != null) NewDocument(doc);
            Switch(doc);
            return doc;
        }

        public Document UserOpen(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("Word cannot find the file", path);
            Document doc = new Document(this);
            doc.Load(path);
            documents.Add(doc);
            if (DocumentOpen != null) DocumentOpen(doc);
            Switch(doc);
            return doc;
        }

        /// <summary>File / Save: false when the save was cancelled.</summary>
        public bool UserSave(Document doc)
        {
            bool ok;
            if (doc.FilePath == null)
            {
                // The name is asked before DocumentBeforeSave in this stub, and a handler clearing
                // SaveAsUI changes nothing; Word raises the event first and shows its Save As
                // dialog only while SaveAsUI stays true.
                string path = AskSaveAsPath(doc);
                ok = path != null && SaveDocument(doc, path, true);
            }
            else ok = SaveDocument(doc, doc.FilePath, false);
            RaiseCommandBarsUpdate();
            return ok;
        }

        /// <summary>File / Save As: false when the save was cancelled.</summary>
        public bool UserSaveAs(Document doc, string path)
        {
            bool ok = SaveDocument(doc, path, true);
            RaiseCommandBarsUpdate();
            return ok;
        }

        /// <summary>File / Close: false when the close was cancelled.</summary>
        public bool UserClose(Document doc)
        {
            return CloseDocument(doc, false);
        }

        /// <summary>File / Print: false when printing was cancelled.</summary>
        public bool UserPrint(Document doc)
        {
            bool cancel = false;
            if (DocumentBeforePrint != null) DocumentBeforePrint(doc, ref cancel);
            if (cancel) return false;
            doc.LastPrinted = DateTime.Now;
            doc.BuiltInProperties.SetValue("Last Print Date", doc.LastPrinted.Value, MsoDocProperties.msoPropertyTypeDate);
            RaiseCommandBarsUpdate();
            return true;
        }

        /// <summary>Window switch: the old window deactivates, the new one activates.</summary>
        public void UserActivate(Document doc) { ActivateDocument(doc); }

        public void UserResize(Document doc)
        {
            doc.Window.WindowState = WdWindowState.wdWindowStateNormal;
            if (WindowSize != null) WindowSize(doc, doc.Window);
        }

        public void RaiseCommandBarsUpdate() { if (CommandBarsUpdate != null) CommandBarsUpdate(this, EventArgs.Empty); }

        // ---- shared by the object model and the user actions ----

        internal bool SaveDocument(Document doc, string path, bool saveAs)
        {
            bool saveAsUI = saveAs;
            bool cancel = false;
            if (DocumentBeforeSave != null) DocumentBeforeSave(doc, ref saveAsUI, ref cancel);
            if (cancel) return false;
            doc.WriteFile(path);
            doc.SetFile(path);
            doc.Changed = false;
            return true;
        }

        internal bool CloseDocument(Document doc, bool saveChanges)
        {
            bool cancel = false;
            if (DocumentBeforeClose != null) DocumentBeforeClose(doc, ref cancel);
            if (cancel) return false;
            if (!doc.Saved)
            {
                SaveChangesAnswer answer = saveChanges ? SaveChangesAnswer.Yes : SaveChangesPrompt == null ? SaveChangesAnswer.No : SaveChangesPrompt(doc);
                if (answer == SaveChangesAnswer.Cancel) return false;
                if (answer == SaveChangesAnswer.Yes)
                {
                    try { doc.Save(); }
                    catch (InvalidOperationException) { return false; }
                }
            }
            documents.Remove(doc);
            if (active == doc)
            {
                active = null;
                if (WindowDeactivate != null) WindowDeactivate(doc, doc.Window);
                if (documents.Count > 0) Switch(documents[documents.Count - 1]);
                else if (DocumentChange != null) DocumentChange();
            }
            return true;
        }

        internal void ActivateDocument(Document doc)
        {
            if (active == doc) return;
            if (active != null && WindowDeactivate != null) WindowDeactivate(active, active.Window);
            Switch(doc);
        }

        private void Switch(Document doc)
        {
            active = doc;
            selection = null;
            if (DocumentChange != null) DocumentChange();
            if (WindowActivate != null) WindowActivate(doc, doc.Window);
            RaiseCommandBarsUpdate();
        }
    }

    /// <summary>The late-bound WordBasic object; IsAutosaveEvent is 1 while Word auto-saves.</summary>
    public class WordBasic
    {
        public int IsAutosaveEvent { get; set; }
    }

    public partial class Documents : IEnumerable
    {
        private readonly Application app;

        internal Documents(Application app) { this.app = app; }

        public int Count { get { return app.documents.Count; } }

        /// <summary>1-based index or document name.</summary>
        public Document this[object Index]
        {
            get
            {
                if (Index is string)
                {
                    Document d = app.documents.Find(x => string.Equals(x.Name, (string)Index, StringComparison.OrdinalIgnoreCase) || x.FullName == (string)Index);
                    if (d == null) throw new ArgumentException("The requested member of the collection does not exist.");
                    return d;
                }
                return app.documents[Convert.ToInt32(Index) - 1];
            }
        }

        /// <summary>
        /// Template, NewTemplate, DocumentType and Visible are ignored in this stub; Word bases the
        /// new document on Template.
        /// </summary>
        public Document Add(object Template = null, object NewTemplate = null, object DocumentType = null, object Visible = null) { return app.UserNew(); }

        /// <summary>
        /// A file already open is opened again as a second document in this stub; Word returns the
        /// open one.
        /// </summary>
        public Document Open(object FileName) { return app.UserOpen(Convert.ToString(FileName)); }

        public IEnumerator GetEnumerator() { return new List<Document>(app.documents).GetEnumerator(); }
    }

    public partial class Windows : IEnumerable
    {
        private readonly Application app;

        internal Windows(Application app) { this.app = app; }

        public int Count { get { return app.documents.Count; } }

        public Window this[object Index] { get { return app.documents[Convert.ToInt32(Index) - 1].Window; } }

        public IEnumerator GetEnumerator()
        {
            foreach (Document d in app.documents.ToArray()) yield return d.Window;
        }
    }

    public partial class Window
    {
        internal Window(Document document)
        {
            Document = document;
            WindowState = WdWindowState.wdWindowStateMaximize;
        }

        public Document Document { get; private set; }

        /// <summary>The document's name, as Word shows it in the window's title.</summary>
        public string Caption { get { return Document.Name; } }

        public bool Active { get { return Document.Application.active == Document; } }

        public WdWindowState WindowState { get; set; }

        /// <summary>Host side: the title of the top-level window ("Name - Word").</summary>
        public string Title { get { return Caption + " - Word"; } }

        public void Activate() { Document.Application.ActivateDocument(Document); }
    }
}

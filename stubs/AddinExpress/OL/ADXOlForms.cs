// Stand-in for Add-in Express's Outlook forms (AddinExpress.OL): ADXOlFormsManager with its
// collection items, and ADXOlForm, a WinForms form that ADX embeds in an Outlook window region (an
// inspector's or an explorer's). The manager listens to the Outlook host stand-in: when an inspector
// opens or an explorer is activated or switches folder, each enabled item whose layout and item
// types fit creates (or reuses) its form, sets InspectorObj/ExplorerObj and AddinModule, raises
// ADXBeforeFormShow and shows it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace AddinExpress.OL
{
    [Flags]
    public enum ADXOlInspectorItemTypes
    {
        olMail = 1, olAppointment = 2, olContact = 4, olTask = 8, olJournal = 16, olNote = 32, olPost = 64, olReport = 128, olDistributionList = 256
    }

    [Flags]
    public enum ADXOlExplorerItemTypes
    {
        olMailItem = 1, olAppointmentItem = 2, olContactItem = 4, olTaskItem = 8, olJournalItem = 16, olNoteItem = 32, olPostItem = 64
    }

    public enum ADXOlInspectorLayout { RightSubpane, LeftSubpane, TopSubpane, BottomSubpane, InspectorRegion, WebViewPane, CompleteReplacement }
    public enum ADXOlExplorerLayout { Unknown, FolderView, WebViewPane, LeftSubpane, TopSubpane, RightSubpane, BottomSubpane, RightReadingPane, BottomReadingPane, TopReadingPane, DockRight, DockLeft, DockTop, DockBottom }
    public enum ADXOlCachingStrategy { None, OneInstanceForAllFolders, OneInstanceForFolder }
    public enum ADXRegionBorderStyle { None, Single }
    public enum ADXOlSplitterBehavior { None, Standard }

    public partial class ReadingPaneShowEventArgs : EventArgs
    {
        public ReadingPaneShowEventArgs(object explorer) { ExplorerObj = explorer; }
        public object ExplorerObj { get; private set; }
    }

    public partial class ADXOlForm : Form
    {
        public delegate void BeforeFormShow_EventHandler();
        public delegate void ADXFolderSwitchEventHandler(object sender, ADXFolderSwitchEventArgs args);

        public partial class ADXFolderSwitchEventArgs : EventArgs
        {
            public ADXFolderSwitchEventArgs(object folder) { FolderObj = folder; }
            public object FolderObj { get; private set; }
        }

        public ADXOlForm()
        {
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.None;
        }

        /// <summary>The module of the add-in that owns the form.</summary>
        public ADXAddinModule AddinModule { get; internal set; }
        /// <summary>The inspector the form is embedded in (inspector layouts), else null.</summary>
        public object InspectorObj { get; internal set; }
        /// <summary>The explorer the form is embedded in (explorer layouts), else null.</summary>
        public object ExplorerObj { get; internal set; }
        public object FolderObj { get; internal set; }

        public event BeforeFormShow_EventHandler ADXBeforeFormShow;
        public event ADXFolderSwitchEventHandler ADXFolderSwitch;

        internal void RaiseBeforeFormShow() { if (ADXBeforeFormShow != null) ADXBeforeFormShow(); }

        /// <summary>ADXBeforeFormShow comes each time the hidden form is about to be shown.</summary>
        protected override void SetVisibleCore(bool value)
        {
            if (value && !Visible)
                RaiseBeforeFormShow();
            base.SetVisibleCore(value);
        }
        internal void RaiseFolderSwitch(object folder) { FolderObj = folder; if (ADXFolderSwitch != null) ADXFolderSwitch(this, new ADXFolderSwitchEventArgs(folder)); }
    }

    public partial class ADXOlFormsCollectionItem : Component
    {
        private bool enabled = true;
        private readonly Dictionary<object, ADXOlForm> forms = new Dictionary<object, ADXOlForm>();

        public ADXOlFormsCollectionItem() { }
        public ADXOlFormsCollectionItem(IContainer container) { container.Add(this); }

        public string FormClassName { get; set; }
        /// <summary>
        /// Not read by this stub: one form per window is kept whatever strategy is set, while ADX
        /// applies the chosen caching strategy across folders.
        /// </summary>
        public ADXOlCachingStrategy Cached { get; set; }
        public ADXOlInspectorItemTypes InspectorItemTypes { get; set; }
        public ADXOlInspectorLayout InspectorLayout { get; set; }
        public ADXOlExplorerItemTypes ExplorerItemTypes { get; set; }
        public ADXOlExplorerLayout ExplorerLayout { get; set; }
        public bool IsHiddenStateAllowed { get; set; }
        public bool IsMinimizedStateAllowed { get; set; }
        public ADXRegionBorderStyle RegionBorder { get; set; }
        public ADXOlSplitterBehavior Splitter { get; set; }
        public bool UseOfficeThemeForBackground { get; set; }
        internal ADXOlFormsManager Manager { get; set; }
        internal object ActiveWindow { get; set; }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                if (!value)
                    foreach (ADXOlForm f in forms.Values)
                        if (!f.IsDisposed) f.Visible = false;
            }
        }

        /// <summary>The form shown in the active Outlook window, or null.</summary>
        public ADXOlForm GetCurrentForm() { return ActiveWindow == null ? null : GetForm(ActiveWindow); }

        /// <summary>The form shown in the given inspector or explorer, or null.</summary>
        public ADXOlForm GetForm(object window)
        {
            ADXOlForm f;
            return window != null && forms.TryGetValue(window, out f) && !f.IsDisposed ? f : null;
        }

        /// <summary>
        /// No layout is read: the form shows as a separate borderless window, not embedded in an
        /// inspector or explorer region as in ADX. InspectorLayout, ExplorerLayout, RegionBorder
        /// and Splitter have no effect here.
        /// </summary>
        internal bool Fits(object window)
        {
            if (!enabled || string.IsNullOrEmpty(FormClassName)) return false;
            Outlook.Inspector inspector = window as Outlook.Inspector;
            if (inspector != null)
            {
                if (InspectorItemTypes == 0) return false;
                object item = inspector.CurrentItem;
                // Only appointments are told apart here and every other item counts as mail, so a
                // contact, task or note type set alone never matches, unlike ADX, which checks
                // each item type.
                if (item is Outlook.AppointmentItem) return (InspectorItemTypes & ADXOlInspectorItemTypes.olAppointment) != 0;
                return (InspectorItemTypes & ADXOlInspectorItemTypes.olMail) != 0;
            }
            Outlook.Explorer explorer = window as Outlook.Explorer;
            if (explorer != null)
            {
                if (ExplorerItemTypes == 0) return false;
                return explorer.CurrentFolder.DefaultItemType == Outlook.OlItemType.olAppointmentItem
                    ? (ExplorerItemTypes & ADXOlExplorerItemTypes.olAppointmentItem) != 0
                    : (ExplorerItemTypes & ADXOlExplorerItemTypes.olMailItem) != 0;
            }
            return false;
        }

        internal ADXOlForm Show(ADXAddinModule module, object window)
        {
            ActiveWindow = window;
            ADXOlForm form = GetForm(window);
            if (form == null)
            {
                Type t = module.GetType().Assembly.GetType(FormClassName, true);
                form = (ADXOlForm)Activator.CreateInstance(t, true);
                form.AddinModule = module;
                forms[window] = form;
            }
            form.InspectorObj = window as Outlook.Inspector;
            form.ExplorerObj = window as Outlook.Explorer;
            if (form.ExplorerObj != null)
                form.FolderObj = ((Outlook.Explorer)window).CurrentFolder;
            if (form.Visible)
                form.RaiseBeforeFormShow();
            else if (enabled)
                form.Visible = true;
            return form;
        }

        internal void Closed(object window)
        {
            ADXOlForm form = GetForm(window);
            forms.Remove(window);
            if (ActiveWindow == window) ActiveWindow = null;
            if (form != null) form.Dispose();
        }
    }

    public partial class ADXOlFormsManager : ADXAppEventsBase
    {
        public delegate void BeforeFolderSwitch_EventHandler(object explorerObj, ADXOlFormsCollectionItem SrcItem, object SrcFolder, ADXOlFormsCollectionItem DstItem, object DstFolder);
        public delegate void ReadingPaneShow_EventHandler(object sender, ReadingPaneShowEventArgs args);
        public delegate void Error_EventHandler(object sender, ADXOlErrorEventArgs args);

        public ADXOlFormsManager() { Items = new ADXOlFormsCollection(this); }
        public ADXOlFormsManager(IContainer container) : base(container) { Items = new ADXOlFormsCollection(this); }

        public ADXOlFormsCollection Items { get; private set; }
        public ADXAddinModule Owner { get; private set; }

        public void SetOwner(ADXAddinModule owner) { Owner = owner; }

        public event BeforeFolderSwitch_EventHandler ADXBeforeFolderSwitch;
        public event ReadingPaneShow_EventHandler ADXReadingPaneShow;
        public event Error_EventHandler OnError;

        protected override void Subscribe(object application)
        {
            Outlook.Application app = (Outlook.Application)application;
            app.Inspectors.NewInspector += OnNewInspector;
            // Only explorers open at subscription get handlers, so explorers opened later never
            // show forms here, unlike ADX.
            foreach (Outlook.Explorer explorer in app.Explorers)
            {
                Outlook.Explorer x = explorer;
                x.Activate_ += () => ShowIn(x);
                x.BeforeFolderSwitch += (object folder, ref bool cancel) => BeforeSwitch(x, folder);
            }
        }

        protected override void Unsubscribe(object application)
        {
            ((Outlook.Application)application).Inspectors.NewInspector -= OnNewInspector;
        }

        private void OnNewInspector(Outlook.Inspector inspector)
        {
            Outlook.InspectorEvents_10_ActivateEventHandler activate = () => ShowIn(inspector);
            Outlook.InspectorEvents_10_CloseEventHandler close = null;
            close = () =>
            {
                inspector.Activate_ -= activate;
                inspector.Close_ -= close;
                foreach (ADXOlFormsCollectionItem item in Items) item.Closed(inspector);
            };
            inspector.Activate_ += activate;
            inspector.Close_ += close;
        }

        /// <summary>Shows the fitting forms in an Outlook window; errors go to OnError.</summary>
        internal void ShowIn(object window)
        {
            foreach (ADXOlFormsCollectionItem item in Items)
            {
                try
                {
                    if (item.Fits(window))
                    {
                        bool first = item.GetForm(window) == null;
                        item.Show(Owner ?? Module, window);
                        if (first && window is Outlook.Explorer && ADXReadingPaneShow != null)
                            ADXReadingPaneShow(this, new ReadingPaneShowEventArgs(window));
                    }
                    else
                    {
                        item.ActiveWindow = window;
                    }
                }
                catch (Exception ex)
                {
                    RaiseError(ex);
                }
            }
        }

        private void BeforeSwitch(Outlook.Explorer explorer, object folder)
        {
            foreach (ADXOlFormsCollectionItem item in Items)
            {
                try
                {
                    if (ADXBeforeFolderSwitch != null)
                        ADXBeforeFolderSwitch(explorer, item, explorer.CurrentFolder, item, folder);
                    ADXOlForm form = item.GetForm(explorer);
                    if (form != null) form.RaiseFolderSwitch(folder);
                }
                catch (Exception ex)
                {
                    RaiseError(ex);
                }
            }
        }

        private void RaiseError(Exception ex)
        {
            ADXOlErrorEventArgs e = new ADXOlErrorEventArgs(ex);
            if (OnError != null) OnError(this, e);
            if (!e.Handled) Console.Error.WriteLine("ADX: unhandled Outlook form exception: " + ex);
        }
    }

    public partial class ADXOlErrorEventArgs : EventArgs
    {
        public ADXOlErrorEventArgs(Exception error) { ADXError = error; }
        public Exception ADXError { get; private set; }
        public bool Handled { get; set; }
    }

    public partial class ADXOlFormsCollection : IEnumerable
    {
        private readonly List<ADXOlFormsCollectionItem> items = new List<ADXOlFormsCollectionItem>();
        private readonly ADXOlFormsManager manager;

        internal ADXOlFormsCollection(ADXOlFormsManager manager) { this.manager = manager; }

        public int Count { get { return items.Count; } }
        public ADXOlFormsCollectionItem this[int index] { get { return items[index]; } }

        public int Add(ADXOlFormsCollectionItem item)
        {
            item.Manager = manager;
            items.Add(item);
            return items.Count - 1;
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}

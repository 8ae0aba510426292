// Stand-in for the part of Add-in Express's task panes that all hosts share (AddinExpress.MSO):
// a manager component holding collection items; each item names the add-in's pane class, which the
// manager creates as a real WinForms form (by name, from the module's assembly) for the window the
// host shows. Errors go to the manager's ADXError, as in ADX. Host-specific managers, items and
// pane bases (PP, XL, WD) derive from these.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public abstract partial class ADXTaskPanesManagerBase : Component
    {
        protected ADXTaskPanesManagerBase() { }

        protected ADXTaskPanesManagerBase(IContainer container) { container.Add(this); }

        public ADXAddinModule Owner { get; private set; }

        public object HostApplication { get; private set; }

        public void SetOwner(ADXAddinModule owner) { Owner = owner; }

        /// <summary>The manager's items (each host's manager keeps its own typed collection).</summary>
        protected abstract IEnumerable PaneItems { get; }

        internal void Connect(object application) { HostApplication = application; }

        /// <summary>Raises this manager's ADXError (each host declares its own event type).</summary>
        protected abstract void RaiseError(Exception error);

        /// <summary>Host side: shows (creating when needed) the enabled panes for a host window; returns those shown.</summary>
        public List<Form> ShowPanes(object window)
        {
            List<Form> shown = new List<Form>();
            foreach (ADXTaskPanesCollectionItemBase item in PaneItems)
            {
                try
                {
                    Form pane = item.Show(Owner, window);
                    if (pane != null) shown.Add(pane);
                }
                catch (Exception ex)
                {
                    RaiseError(ex);
                }
            }
            return shown;
        }
    }

    public abstract partial class ADXTaskPanesCollectionItemBase : Component
    {
        private bool enabled = true;

        protected ADXTaskPanesCollectionItemBase() { }

        protected ADXTaskPanesCollectionItemBase(IContainer container) { container.Add(this); }

        public string TaskPaneClassName { get; set; }

        public bool AlwaysShowHeader { get; set; }
        public bool CloseButton { get; set; }
        public bool IsDragDropAllowed { get; set; }
        public bool IsHiddenStateAllowed { get; set; }
        public bool IsMinimizedStateAllowed { get; set; }
        public bool UseOfficeThemeForBackground { get; set; }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                if (!value && instance != null) instance.Visible = false;
            }
        }

        private Form instance;

        /// <summary>The pane shown for the active window, or null before the host showed one.</summary>
        public Form TaskPaneInstance { get { return instance; } }

        public Form CurrentTaskPaneInstance { get { return instance; } }

        /// <summary>Called on a new instance before it is shown (the host base sets its module and window).</summary>
        protected virtual void Prepare(Form pane, ADXAddinModule module, object window) { }

        /// <summary>Raises the pane's before/after-show events; returns false when the pane stays hidden.</summary>
        protected virtual bool RaiseShow(Form pane) { return true; }

        internal Form Show(ADXAddinModule module, object window)
        {
            if (!Enabled || string.IsNullOrEmpty(TaskPaneClassName)) return null;
            if (instance == null || instance.IsDisposed)
            {
                Type t = module.GetType().Assembly.GetType(TaskPaneClassName, true);
                instance = (Form)Activator.CreateInstance(t, true);
            }
            Prepare(instance, module, window);
            return RaiseShow(instance) ? instance : null;
        }
    }
}

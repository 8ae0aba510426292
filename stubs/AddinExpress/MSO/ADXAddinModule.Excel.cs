// Stand-in for the part of Add-in Express's ADXAddinModule (AddinExpress.MSO) that only the Excel
// add-in uses: the module's OnTaskPaneBeforeShow/OnTaskPaneAfterShow, raised around showing one of
// its task panes, and ADXTaskPane's pane instance type they hand over.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public delegate void ADXTaskPaneBeforeShow_EventHandler(object sender, ADXTaskPaneShowEventArgs e);
    public delegate void ADXTaskPaneAfterShow_EventHandler(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance);

    public partial class ADXTaskPaneShowEventArgs : EventArgs
    {
        public ADXTaskPaneShowEventArgs(ADXTaskPane.ADXCustomTaskPaneInstance instance) { Instance = instance; }
        public ADXTaskPane.ADXCustomTaskPaneInstance Instance { get; private set; }
        /// <summary>False keeps the pane hidden.</summary>
        public bool Visible { get; set; } = true;
    }

    public partial class ADXTaskPane : Component
    {
        /// <summary>One shown instance of a pane: the control it shows and the host window it belongs to.</summary>
        public partial class ADXCustomTaskPaneInstance
        {
            public ADXCustomTaskPaneInstance(Control control, object window) { Control = control; Window = window; }
            public Control Control { get; private set; }
            public object Window { get; private set; }
            public bool Visible { get { return Control.Visible; } set { Control.Visible = value; } }
        }
    }

    public partial class ADXAddinModule
    {
        public event ADXTaskPaneBeforeShow_EventHandler OnTaskPaneBeforeShow;
        public event ADXTaskPaneAfterShow_EventHandler OnTaskPaneAfterShow;

        /// <summary>Raises OnTaskPaneBeforeShow for a pane about to be shown; false when a handler keeps it hidden.</summary>
        internal bool RaiseTaskPaneBeforeShow(Control pane)
        {
            ADXTaskPaneShowEventArgs e = new ADXTaskPaneShowEventArgs(new ADXTaskPane.ADXCustomTaskPaneInstance(pane, null));
            Guard(() => { if (OnTaskPaneBeforeShow != null) OnTaskPaneBeforeShow(this, e); });
            return e.Visible;
        }

        internal void RaiseTaskPaneAfterShow(Control pane)
        {
            Guard(() => { if (OnTaskPaneAfterShow != null) OnTaskPaneAfterShow(this, new ADXTaskPane.ADXCustomTaskPaneInstance(pane, null)); });
        }
    }
}

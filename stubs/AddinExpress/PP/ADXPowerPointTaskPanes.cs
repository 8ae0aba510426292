// Stand-in for Add-in Express's PowerPoint task panes (AddinExpress.PP): the manager, its items and
// the pane base class the add-in's pane derives from (a WinForms form).
using System;
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.PP
{
    public delegate void ADXErrorEventHandler(object sender, ADXErrorEventArgs e);
    public delegate void ADXBeforeTaskPaneShowEventHandler(object sender, ADXBeforeTaskPaneShowEventArgs e);
    public delegate void ADXAfterTaskPaneShowEventHandler(object sender, ADXAfterTaskPaneShowEventArgs e);

    public enum ADXPowerPointTaskPanePosition { Left = 0, Top = 1, Right = 2, Bottom = 3 }

    public enum ADXPowerPointSplitter { None = 0, Standard = 1 }

    public partial class ADXBeforeTaskPaneShowEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public partial class ADXAfterTaskPaneShowEventArgs : EventArgs { }

    public partial class ADXPowerPointTaskPanesCollection : System.Collections.CollectionBase
    {
        public int Add(ADXPowerPointTaskPanesCollectionItem item) { return List.Add(item); }
        public ADXPowerPointTaskPanesCollectionItem this[int index] { get { return (ADXPowerPointTaskPanesCollectionItem)List[index]; } }
        internal System.Collections.IList Items { get { return List; } }
    }

    public partial class ADXPowerPointTaskPanesManager : ADXTaskPanesManagerBase
    {
        public ADXPowerPointTaskPanesManager() { Items = new ADXPowerPointTaskPanesCollection(); }

        public ADXPowerPointTaskPanesManager(IContainer container) : base(container) { Items = new ADXPowerPointTaskPanesCollection(); }

        private ADXPowerPointTaskPanesCollection items;

        public ADXPowerPointTaskPanesCollection Items
        {
            get { return items; }
            private set { items = value; }
        }

        public event ADXErrorEventHandler ADXError;

        protected override void RaiseError(Exception error)
        {
            ADXErrorEventArgs e = new ADXErrorEventArgs(error);
            if (ADXError != null) ADXError(this, e);
            if (!e.Handled) Console.Error.WriteLine("ADX task pane: " + error.Message);
        }

        protected override System.Collections.IEnumerable PaneItems { get { return items; } }
    }

    public partial class ADXPowerPointTaskPanesCollectionItem : ADXTaskPanesCollectionItemBase
    {
        public ADXPowerPointTaskPanesCollectionItem() { }
        public ADXPowerPointTaskPanesCollectionItem(IContainer container) : base(container) { }

        public ADXPowerPointTaskPanePosition Position { get; set; }
        public ADXPowerPointSplitter Splitter { get; set; }

        protected override void Prepare(Form pane, ADXAddinModule module, object window)
        {
            ADXPowerPointTaskPane p = pane as ADXPowerPointTaskPane;
            if (p != null) { p.AddinModule = module; p.WindowObj = window; p.Position = Position; }
        }

        protected override bool RaiseShow(Form pane)
        {
            ADXPowerPointTaskPane p = pane as ADXPowerPointTaskPane;
            return p == null || p.RaiseShow();
        }
    }

    public partial class ADXPowerPointTaskPane : Form
    {
        public ADXPowerPointTaskPane() { }

        public ADXAddinModule AddinModule { get; internal set; }

        public object WindowObj { get; internal set; }

        public object PowerPointAppObj { get { return AddinModule == null ? null : AddinModule.HostApplication; } }

        public ADXPowerPointTaskPanePosition Position { get; internal set; }

        public event ADXBeforeTaskPaneShowEventHandler ADXBeforeTaskPaneShow;
        public event ADXAfterTaskPaneShowEventHandler ADXAfterTaskPaneShow;

        internal bool RaiseShow()
        {
            ADXBeforeTaskPaneShowEventArgs e = new ADXBeforeTaskPaneShowEventArgs();
            if (ADXBeforeTaskPaneShow != null) ADXBeforeTaskPaneShow(this, e);
            if (e.Cancel) return false;
            if (ADXAfterTaskPaneShow != null) ADXAfterTaskPaneShow(this, new ADXAfterTaskPaneShowEventArgs());
            return true;
        }
    }
}

// Stand-in for Add-in Express's Word task panes (AddinExpress.WD): the manager, its items and the
// pane base class the add-in's pane derives from (a WinForms form).
using System;
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.WD
{
    public delegate void ADXErrorEventHandler(object sender, ADXErrorEventArgs e);
    public delegate void ADXBeforeTaskPaneShowEventHandler(object sender, ADXBeforeTaskPaneShowEventArgs e);
    public delegate void ADXAfterTaskPaneShowEventHandler(object sender, ADXAfterTaskPaneShowEventArgs e);

    /// <summary>Dock positions; the add-in names them in three spellings.</summary>
    public enum ADXWordTaskPanePosition
    {
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3,
        tpLeft = Left,
        tpTop = Top,
        tpRight = Right,
        tpBottom = Bottom,
        wdTaskPanePositionLeft = Left,
        wdTaskPanePositionTop = Top,
        wdTaskPanePositionRight = Right,
        wdTaskPanePositionBottom = Bottom
    }

    public enum ADXWordSplitter { ssNone = 0, ssStandard = 1 }

    public partial class ADXBeforeTaskPaneShowEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public partial class ADXAfterTaskPaneShowEventArgs : EventArgs { }

    public partial class ADXWordTaskPanesCollection : System.Collections.CollectionBase
    {
        public int Add(ADXWordTaskPanesCollectionItem item) { return List.Add(item); }
        public ADXWordTaskPanesCollectionItem this[int index] { get { return (ADXWordTaskPanesCollectionItem)List[index]; } }
    }

    public partial class ADXWordTaskPanesManager : ADXTaskPanesManagerBase
    {
        private readonly ADXWordTaskPanesCollection items = new ADXWordTaskPanesCollection();

        public ADXWordTaskPanesManager() { }

        public ADXWordTaskPanesManager(IContainer container) : base(container) { }

        public ADXWordTaskPanesCollection Items { get { return items; } }

        public event ADXErrorEventHandler ADXError;

        protected override void RaiseError(Exception error)
        {
            ADXErrorEventArgs e = new ADXErrorEventArgs(error);
            if (ADXError != null) ADXError(this, e);
            if (!e.Handled) Console.Error.WriteLine("ADX task pane: " + error.Message);
        }

        protected override System.Collections.IEnumerable PaneItems { get { return items; } }
    }

    public partial class ADXWordTaskPanesCollectionItem : ADXTaskPanesCollectionItemBase
    {
        public ADXWordTaskPanesCollectionItem() { }
        public ADXWordTaskPanesCollectionItem(IContainer container) : base(container) { }

        public ADXWordTaskPanePosition Position { get; set; }
        public ADXWordSplitter Splitter { get; set; }

        protected override void Prepare(Form pane, ADXAddinModule module, object window)
        {
            ADXWordTaskPane p = pane as ADXWordTaskPane;
            if (p != null) { p.AddinModule = module; p.WindowObj = window; p.Position = Position; }
        }

        protected override bool RaiseShow(Form pane)
        {
            ADXWordTaskPane p = pane as ADXWordTaskPane;
            return p == null || p.RaiseShow();
        }
    }

    public partial class ADXWordTaskPane : Form
    {
        public ADXWordTaskPane() { }

        public ADXAddinModule AddinModule { get; internal set; }

        public object WindowObj { get; internal set; }

        public object WordAppObj { get { return AddinModule == null ? null : AddinModule.HostApplication; } }

        public ADXWordTaskPanePosition Position { get; internal set; }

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

// Stand-in for Add-in Express's Excel task panes (AddinExpress.XL): the manager, its items and the
// pane base class the add-in's pane derives from (a WinForms form shown beside or above the sheet).
// Showing a pane also raises the module's OnTaskPaneBeforeShow/OnTaskPaneAfterShow.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.XL
{
    public delegate void ADXErrorEventHandler(object sender, ADXErrorEventArgs e);
    public delegate void ADXBeforeTaskPaneShowEventHandler(object sender, ADXBeforeTaskPaneShowEventArgs e);
    public delegate void ADXAfterTaskPaneShowEventHandler(object sender, ADXAfterTaskPaneShowEventArgs e);

    /// <summary>Where the pane docks; msoCTPDockPositionRight is Office's name for Right.</summary>
    public enum ADXExcelTaskPanePosition { Left = 0, Top = 1, Right = 2, Bottom = 3, msoCTPDockPositionRight = 2 }

    public enum ADXExcelSplitter { msoTSNone = 0, Standard = 1 }

    public partial class ADXBeforeTaskPaneShowEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public partial class ADXAfterTaskPaneShowEventArgs : EventArgs { }

    public partial class ADXExcelTaskPanesCollection : System.Collections.CollectionBase
    {
        public int Add(ADXExcelTaskPanesCollectionItem item) { return List.Add(item); }
        public ADXExcelTaskPanesCollectionItem this[int index] { get { return (ADXExcelTaskPanesCollectionItem)List[index]; } }
    }

    public partial class ADXExcelTaskPanesManager : ADXTaskPanesManagerBase
    {
        private readonly ADXExcelTaskPanesCollection items = new ADXExcelTaskPanesCollection();

        public ADXExcelTaskPanesManager() { }

        public ADXExcelTaskPanesManager(IContainer container) : base(container) { }

        public ADXExcelTaskPanesCollection Items { get { return items; } }

        public event ADXErrorEventHandler ADXError;

        protected override void RaiseError(Exception error)
        {
            ADXErrorEventArgs e = new ADXErrorEventArgs(error);
            if (ADXError != null) ADXError(this, e);
            if (!e.Handled) Console.Error.WriteLine("ADX task pane: " + error.Message);
        }

        protected override System.Collections.IEnumerable PaneItems { get { return items; } }
    }

    public partial class ADXExcelTaskPanesCollectionItem : ADXTaskPanesCollectionItemBase
    {
        public ADXExcelTaskPanesCollectionItem() { }
        public ADXExcelTaskPanesCollectionItem(IContainer container) : base(container) { }

        public ADXExcelTaskPanePosition Position { get; set; }
        public ADXExcelSplitter Splitter { get; set; }

        protected override void Prepare(Form pane, ADXAddinModule module, object window)
        {
            ADXExcelTaskPane p = pane as ADXExcelTaskPane;
            if (p != null) { p.AddinModule = module; p.WindowObj = window; p.Position = Position; }
        }

        protected override bool RaiseShow(Form pane)
        {
            ADXExcelTaskPane p = pane as ADXExcelTaskPane;
            if (p == null) return true;
            if (!p.AddinModule.RaiseTaskPaneBeforeShow(pane)) return false;
            if (!p.RaiseShow()) return false;
            p.AddinModule.RaiseTaskPaneAfterShow(pane);
            return true;
        }
    }

    public partial class ADXExcelTaskPane : Form
    {
        public ADXExcelTaskPane() { }

        public ADXAddinModule AddinModule { get; internal set; }

        public object WindowObj { get; internal set; }

        public object ExcelAppObj { get { return AddinModule == null ? null : AddinModule.HostApplication; } }

        public ADXExcelTaskPanePosition Position { get; internal set; }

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

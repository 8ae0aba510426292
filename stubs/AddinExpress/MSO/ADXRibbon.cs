// Stand-in for Add-in Express's ribbon components (AddinExpress.MSO): tab, group, menu (a dynamic
// menu is rebuilt through OnCreate each time it opens), button, separator, context menu and
// command (a built-in Office command whose OnAction may cancel it). Office's part -- opening a menu,
// clicking a button, running a built-in command -- is done by the host through Open/Click/Execute.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    [Flags]
    public enum ADXRibbons : long
    {
        msrNone = 0,
        msrExcelWorkbook = 1,
        msrWordDocument = 2,
        msrPowerPointPresentation = 4,
        msrOutlookExplorer = 8,
        msrOutlookMailRead = 16,
        msrOutlookMailCompose = 32,
        msrOutlookMeetingRequestRead = 64,
        msrOutlookMeetingRequestSend = 128,
        msrOutlookAppointment = 256,
        msrOutlookResponseCompose = 512,
        rbExploreInlineResponse = 1024,
        // Other spellings the add-ins use for the same ribbons.
        adxrbExcelWorkbook = msrExcelWorkbook,
        adxrbWordDocument = msrWordDocument,
        msoRibbonPowerPointPresentation = msrPowerPointPresentation
    }

    public enum ADXRibbonXControlSize
    {
        Regular = 0,
        Large = 1,
        RibbonXControlSizeRegular = Regular,
        RibbonXControlSizeLarge = Large,
        RibbonControlSizeLarge = Large
    }

    public enum ADXRibbonControlPropertyType
    {
        Caption = 0,
        Visible = 1,
        Enabled = 2,
        Image = 3,
        ScreenTip = 4,
        SuperTip = 5,
        Pressed = 6,
        adxCaption = Caption,
        adxVisible = Visible,
        adxEnabled = Enabled
    }

    public enum ADXRibbonCommandTarget { ctHost = 0, ctAddin = 1 }

    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXRibbonCommand_EventHandler(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e);
    public delegate void ADXRibbonCreateMenu_EventHandler(object sender, ADXRibbonCreateMenuEventArgs e);
    public delegate void ADXRibbonPropertyChanging_EventHandler(object sender, ADXRibbonPropertyChangingEventArgs e);

    public partial interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }

    public partial class ADXCancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public partial class ADXRibbonPropertyChangingEventArgs : EventArgs
    {
        public ADXRibbonPropertyChangingEventArgs(ADXRibbonControlPropertyType type, object value, object context)
        {
            PropertyType = type; Value = value; Context = context;
        }
        public ADXRibbonControlPropertyType PropertyType { get; private set; }
        public object Value { get; set; }
        public object Context { get; private set; }
    }

    public partial class ADXRibbonCreateMenuEventArgs : EventArgs
    {
        internal readonly List<ADXRibbonCustomControl> controls = new List<ADXRibbonCustomControl>();

        public ADXRibbonCreateMenuEventArgs(object context) { Context = context; }

        public object Context { get; private set; }

        public void Clear() { controls.Clear(); }

        public void AddControl(ADXRibbonCustomControl control) { controls.Add(control); }
    }

    /// <summary>What Office hands a ribbon callback: the control's id, its context (window) and tag.</summary>
    internal partial class RibbonControlInfo : IRibbonControl
    {
        public RibbonControlInfo(string id, object context, string tag) { Id = id; Context = context; Tag = tag; }
        public string Id { get; private set; }
        public object Context { get; private set; }
        public string Tag { get; private set; }
    }

    public partial class ADXRibbonControls : IEnumerable
    {
        private readonly List<ADXRibbonCustomControl> items = new List<ADXRibbonCustomControl>();
        private readonly ADXRibbonCustomControl owner;

        internal ADXRibbonControls(ADXRibbonCustomControl owner) { this.owner = owner; }

        public int Count { get { return items.Count; } }

        public ADXRibbonCustomControl this[int index] { get { return items[index]; } }

        public int Add(ADXRibbonCustomControl control)
        {
            items.Add(control);
            control.Parent = owner;
            return items.Count - 1;
        }

        public void Remove(ADXRibbonCustomControl control) { items.Remove(control); }

        public void Clear() { items.Clear(); }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>Base of every ribbon component: id, caption, state and the PropertyChanging event.</summary>
    public partial class ADXRibbonCustomControl : Component
    {
        private string caption = string.Empty;
        private bool visible = true, enabled = true;

        public ADXRibbonCustomControl() { Controls = new ADXRibbonControls(this); }

        public ADXRibbonCustomControl(IContainer container) : this() { container.Add(this); }

        internal ADXAddinModule Module { get; set; }

        public ADXRibbonCustomControl Parent { get; internal set; }

        public ADXRibbonControls Controls { get; private set; }

        public string Id { get; set; }
        public string IdMso { get; set; }
        public string InsertBeforeIdMso { get; set; }
        public string InsertAfterIdMso { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public int Tag { get; set; }
        public object Tag2 { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public object Context { get; set; }

        public string Caption
        {
            get { return caption; }
            set { if (caption != value) { caption = value; Changing(ADXRibbonControlPropertyType.Caption, value); } }
        }

        public bool Visible
        {
            get { return visible; }
            set { if (visible != value) { visible = value; Changing(ADXRibbonControlPropertyType.Visible, value); } }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { if (enabled != value) { enabled = value; Changing(ADXRibbonControlPropertyType.Enabled, value); } }
        }

        public event ADXRibbonPropertyChanging_EventHandler PropertyChanging;

        private void Changing(ADXRibbonControlPropertyType type, object value)
        {
            if (PropertyChanging == null) return;
            ADXRibbonPropertyChangingEventArgs e = new ADXRibbonPropertyChangingEventArgs(type, value, Context);
            PropertyChanging(this, e);
        }

        /// <summary>Asks Office to redraw the control; the stand-in's ribbon is drawn on demand, so nothing is cached.</summary>
        public void Invalidate() { }

        internal IRibbonControl Info(object context) { return new RibbonControlInfo(Id, context, Convert.ToString(Tag)); }

        /// <summary>Host side: "caption [disabled]" for printing.</summary>
        public override string ToString()
        {
            return (Caption ?? Id) + (Enabled ? "" : " [disabled]") + (Visible ? "" : " [hidden]");
        }
    }

    public partial class ADXRibbonTab : ADXRibbonCustomControl
    {
        public ADXRibbonTab() { }
        public ADXRibbonTab(IContainer container) : base(container) { }
    }

    public partial class ADXRibbonGroup : ADXRibbonCustomControl
    {
        public ADXRibbonGroup() { }
        public ADXRibbonGroup(IContainer container) : base(container) { }
        public bool AutoScale { get; set; }
        public bool DialogLauncher { get; set; }
    }

    public partial class ADXRibbonMenu : ADXRibbonCustomControl
    {
        public ADXRibbonMenu() { }
        public ADXRibbonMenu(IContainer container) : base(container) { }

        public bool Dynamic { get; set; }

        public event ADXRibbonCreateMenu_EventHandler OnCreate;

        /// <summary>Host side: Office opens the menu; a dynamic menu is built by OnCreate, a static one shows its Controls.</summary>
        public List<ADXRibbonCustomControl> Open(object context)
        {
            List<ADXRibbonCustomControl> shown = new List<ADXRibbonCustomControl>();
            if (Dynamic)
            {
                ADXRibbonCreateMenuEventArgs e = new ADXRibbonCreateMenuEventArgs(context);
                Action create = () => { if (OnCreate != null) OnCreate(this, e); };
                if (Module != null) Module.Guard(create); else create();
                shown.AddRange(e.controls);
            }
            else
            {
                foreach (ADXRibbonCustomControl c in Controls) shown.Add(c);
            }
            foreach (ADXRibbonCustomControl c in shown) c.Module = Module;
            return shown;
        }
    }

    public partial class ADXRibbonButton : ADXRibbonCustomControl
    {
        public ADXRibbonButton() { }
        public ADXRibbonButton(IContainer container) : base(container) { }

        public bool ToggleButton { get; set; }
        public bool Pressed { get; set; }

        public event ADXRibbonOnAction_EventHandler OnClick;

        /// <summary>Host side: the user clicks the button.</summary>
        public void Click(object context)
        {
            // Office never delivers a click to a disabled or hidden button. Here the host's
            // attempt throws instead.
            if (!Enabled || !Visible) throw new InvalidOperationException("'" + Caption + "' cannot be clicked now");
            if (ToggleButton) Pressed = !Pressed;
            Action click = () => { if (OnClick != null) OnClick(this, Info(context), Pressed); };
            if (Module != null) Module.Guard(click); else click();
        }
    }

    public partial class ADXRibbonMenuSeparator : ADXRibbonCustomControl
    {
        public ADXRibbonMenuSeparator() { }
        public ADXRibbonMenuSeparator(IContainer container) : base(container) { }

        public override string ToString() { return "----"; }
    }

    public partial class ADXRibbonContextMenu : ADXRibbonCustomControl
    {
        public ADXRibbonContextMenu() { }
        public ADXRibbonContextMenu(IContainer container) : base(container) { }
        public System.Collections.Specialized.StringCollection ContextMenuNames { get; } = new System.Collections.Specialized.StringCollection();
    }

    public partial class ADXRibbonCommand : ADXRibbonCustomControl
    {
        public ADXRibbonCommand() { }
        public ADXRibbonCommand(IContainer container) : base(container) { }

        public ADXRibbonCommandTarget ActionTarget { get; set; }

        public event ADXRibbonCommand_EventHandler OnAction;

        /// <summary>Host side: the user runs the built-in command; false when the add-in cancelled it.</summary>
        public bool Execute(object context)
        {
            ADXCancelEventArgs e = new ADXCancelEventArgs();
            // pressed is always false here, even for a built-in toggle command, whose repurposed
            // onAction Office passes its new state.
            Action run = () => { if (OnAction != null) OnAction(this, Info(context), false, e); };
            if (Module != null) Module.Guard(run); else run();
            return !e.Cancel;
        }
    }
}

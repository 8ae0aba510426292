// Word add-in's additions to the ribbon stand-in (AddinExpress.MSO): a menu's ShowCaption and Title,
// which 014's submenu code sets.
namespace AddinExpress.MSO
{
    public partial class ADXRibbonMenu
    {
        public bool ShowCaption { get; set; } = true;
        public string Title { get; set; }
    }
}

// Outlook add-in's additions to the ribbon stand-in (AddinExpress.MSO): a group's CenterVertically,
// which 017's designer sets.
namespace AddinExpress.MSO
{
    public partial class ADXRibbonGroup
    {
        public bool CenterVertically { get; set; }
    }
}

/*
 * Exposes images, icons and display strings from one embedded resource set of this assembly, all
 * read through a single shared ResourceManager. The manager is built lazily on first use and then
 * reused by every instance property. Image and icon properties cast the stored object directly.
 * The string properties go through the GetValue extension, so a missing entry falls back to a
 * built-in default.
 */
using System.Drawing;
using System.Resources;
using System.Diagnostics.CodeAnalysis;

namespace Nordato.ResourceLoader
{
    [ExcludeFromCodeCoverage]
    public class ResourceLoader
    {
#pragma warning disable 618
        /// <summary>
        /// Backing field for ResManager; it stays null until the first resource read, then is
        /// shared by all instances.
        /// </summary>
        static ResourceManager _resourceManager;
        internal static ResourceManager ResManager
        {
            get {
                // The manager is created on first access only, and later reads return the same
                // one, so the base name and assembly are fixed once.
                if (_resourceManager == null)
                {
                    _resourceManager = new ResourceManager("Nordato.Runtime.Resources.Resources", typeof(ResourceLoader).Assembly);
                }
                return _resourceManager;
            }
        }

        #region Public Image Properties

        public Image DialogLogo
        {
            get {
                // Each read asks the manager again, since nothing is cached in this class. If the
                // stored object is not an Image, the cast throws InvalidCastException.
                return (Image)ResManager.GetObject("Dialog_Logo");
            }
        }

        public Image Prevent
        {
            get {
                return (Image)ResManager.GetObject("prevent");
            }
        }

        public Image Undo
        {
            get {
                return (Image)ResManager.GetObject("undo");
            }
        }

        public Image Warning
        {
            get {
                return (Image)ResManager.GetObject("warning");
            }
        }
        #endregion

        #region Public Icon Properties

        public Icon EmptyIcon
        {
            get {
                return (Icon)ResManager.GetObject("empty");
            }
        }

        public Icon CircleT
        {
            get {
                return (Icon)ResManager.GetObject("CircleT");
            }
        }
        #endregion

        #region Public Object Properties

        /// <summary>
        /// This sits in the object region but is returned as an Image, like the image properties
        /// above.
        /// </summary>
        public Image Eye
        {
            get {
                return (Image)ResManager.GetObject("eye");
            }
        }

        #endregion
#pragma warning restore 618

        /// <summary>
        /// A missing or null CompanyName entry yields the default instead, so callers get a
        /// non-null string. An entry that holds a non-string value throws on the cast.
        /// </summary>
        public string CompanyName => ResManager.GetValue("CompanyName", "NORDATO");

        #region Nordato Product Names
        /// <summary>
        /// Keys come from nameof, so each resource entry must match the property name exactly, and
        /// renaming a property changes its key. With no TmsDisplayName entry, this getter returns
        /// the default text shown.
        /// </summary>
        public string TmsDisplayName => ResManager.GetValue(nameof(TmsDisplayName), "NORDATO Enterprise Metadata Service");
        public string TmiDisplayName => ResManager.GetValue(nameof(TmiDisplayName), "NORDATO Enterprise Metadata Infrastructure");
        public string TmcDisplayName => ResManager.GetValue(nameof(TmcDisplayName), "NORDATO Classification for Microsoft Outlook");
        public string TiDisplayName => ResManager.GetValue(nameof(TiDisplayName), "NORDATO Illuminate");
        public string TcoWordDisplayName => ResManager.GetValue(nameof(TcoWordDisplayName), "NORDATO Classification for Microsoft Word");
        public string TcoPowerpointDisplayName => ResManager.GetValue(nameof(TcoPowerpointDisplayName), "NORDATO Classification for Microsoft PowerPoint");
        public string TcoExcelDisplayName => ResManager.GetValue(nameof(TcoExcelDisplayName), "NORDATO Classification for Microsoft Excel");
        public string TcoDisplayName => ResManager.GetValue(nameof(TcoDisplayName), "NORDATO Classification for Microsoft Office");
        public string TcmDisplayName => ResManager.GetValue(nameof(TcmDisplayName), "NORDATO Classification for Mobile");
        public string TcdDisplayName => ResManager.GetValue(nameof(TcdDisplayName), "NORDATO Classification for Desktop");
        public string SystemShortName => ResManager.GetValue(nameof(SystemShortName), "System");
        public string OwaDisplayName => ResManager.GetValue(nameof(OwaDisplayName), "NORDATO Classification for Microsoft OWA");
        public string MobileDisplayName => ResManager.GetValue(nameof(MobileDisplayName), "NORDATO Classification for Mobile");
        public string MasterFeatureShortName => ResManager.GetValue(nameof(MasterFeatureShortName), "MasterFeature");
        public string EcaDisplayName => ResManager.GetValue(nameof(EcaDisplayName), "NORDATO Enterprise Policy Service");
        public string AuditLogServiceServerShortName => ResManager.GetValue(nameof(AuditLogServiceServerShortName), "AuditLogServiceServer");
        public string AuditLogServiceClientShortName => ResManager.GetValue(nameof(AuditLogServiceClientShortName), "AuditLogServiceClient");
        public string AdminDisplayName => ResManager.GetValue(nameof(AdminDisplayName), "NORDATO Enterprise Administration Console");
        #endregion Nordato Product Names
    }
}

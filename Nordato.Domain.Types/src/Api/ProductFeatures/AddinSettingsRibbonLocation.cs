using Nordato.Domain.Types.Licensing;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies the ribbon location used for the add-in settings
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum AddinSettingsRibbonLocation
    {
        /// <summary>
        /// Indicates that the settings should be applied on Right ribbon
        /// </summary>
        [EnumMember]
        [Description("Right")]
        Right,

        /// <summary>
        /// Indicates that the settings should be applied to left ribbon
        /// </summary>
        [EnumMember]
        [Description("Left")]
        Left
    }
}

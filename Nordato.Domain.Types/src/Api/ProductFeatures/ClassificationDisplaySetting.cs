using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// The ways in which a classification setting (Label/Catgory/Banner) can be added into the ribbon
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum ClassificationDisplaySetting
    {
        /// <summary>
        /// Setting is not added to ribbon.
        /// </summary>
        [EnumMember]
        [Description("None")]
        None,

        /// <summary>
        /// The setting should be shown as a label in the ribbon.
        /// </summary>
        [EnumMember]
        [Description("Show In Ribbon")]
        Labels,

        /// <summary>
        /// The setting should be shown in a dropdown in the ribbon.
        /// </summary>
        [EnumMember]
        [Description("Ribbon Dropdowns")]
        Dropdowns,
        
    }
}

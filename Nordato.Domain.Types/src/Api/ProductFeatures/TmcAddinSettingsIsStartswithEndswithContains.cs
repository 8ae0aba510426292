using Nordato.Domain.Types.Licensing;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies the kind of text match to apply
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum TmcAddinSettingsIsStartswithEndswithContains
    {
        /// <summary>
        /// Is
        /// </summary>
        [EnumMember]
        [Description("IS")]
        Is,

        /// <summary>
        /// Startswith
        /// </summary>
        [EnumMember]
        [Description("STARTS WITH")]
        Startswith,

        /// <summary>
        /// EndsWith
        /// </summary>
        [EnumMember]
        [Description("ENDS WITH")]
        Endswith,

        /// <summary>
        /// Contains
        /// </summary>
        [EnumMember]
        [Description("CONTAINS")]
        Contains,
    }

}

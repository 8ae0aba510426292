using Nordato.Domain.Types.Licensing;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies whether a setting applies to the domain or the display name
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum TmcAddinSettingsDomainDisplayname
    {
        /// <summary>
        /// Domain
        /// </summary>
        [EnumMember]
        [Description("DOMAIN")]
        Domain,

        /// <summary>
        /// Display name
        /// </summary>
        [EnumMember]
        [Description("DISPLAY NAME")]
        Displayname
    }

}

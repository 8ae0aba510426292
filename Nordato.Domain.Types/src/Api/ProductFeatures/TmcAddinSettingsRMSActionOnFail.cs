using Nordato.Domain.Types.Licensing;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies the action taken when RMS fails
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum TmcAddinSettingsRMSActionOnFail
    {
        /// <summary>
        /// Warn
        /// </summary>
        [EnumMember]
        [Description("Warn")]
        Warn,

        /// <summary>
        /// Prevent
        /// </summary>
        [EnumMember]
        [Description("Prevent")]
        Prevent,
        
    }

}

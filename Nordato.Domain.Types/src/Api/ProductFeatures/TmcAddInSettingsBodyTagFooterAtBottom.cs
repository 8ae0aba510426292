using Nordato.Domain.Types.Licensing;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies whether the body tag footer is placed at the bottom
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum TmcAddInSettingsBodyTagFooterAtBottom
    {
        /// <summary>
        /// Yes
        /// </summary>
        [EnumMember]
        [Description("Yes")]
        Yes,

        /// <summary>
        /// No
        /// </summary>
        [EnumMember]
        [Description("No")]
        No,

        /// <summary>
        /// Plaintext Only
        /// </summary>
        [EnumMember]
        [Description("Plaintext Only")]
        PlaintextOnly
    }

}

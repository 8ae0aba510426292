using System;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Trusted Label Settings to be used by the Enum Configuration Setting
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum TrustedLabelsSetting
    {
        /// <summary>
        /// TrustedLabels in disabled.
        /// </summary>
        [EnumMember]
        [Description("Disabled")]
        Disabled,

        /// <summary>
        /// TrustedLabels is enabled.
        /// </summary>
        [EnumMember]
        [Description("Enabled")]
        Enabled,

    }
}

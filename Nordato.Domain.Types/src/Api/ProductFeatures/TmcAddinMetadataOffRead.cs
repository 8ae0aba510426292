using Nordato.Domain.Types.Licensing;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies whether metadata is off or read
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum TmcAddinMetadataOffRead
    {
        /// <summary>
        /// Off
        /// </summary>
        [EnumMember]
        [Description("Off")]
        Off,

        /// <summary>
        /// Read
        /// </summary>
        [EnumMember]
        [Description("Read")]
        Read,
    }

}

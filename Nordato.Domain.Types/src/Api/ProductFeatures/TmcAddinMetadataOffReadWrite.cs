using Nordato.Domain.Types.Licensing;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies whether metadata is off, read, or read and written
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum TmcAddinMetadataOffReadWrite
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

        /// <summary>
        /// ReadWrite
        /// </summary>
        [EnumMember]
        [Description("Read and write")]
        ReadWrite,

    }

}

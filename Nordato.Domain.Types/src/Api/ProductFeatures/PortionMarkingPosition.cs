using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies where a portion marking is placed
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum PortionMarkingPosition
    {
        /// <summary>
        /// Before the portion
        /// </summary>
        [EnumMember]
        [Description("Pre")]
        Pre,

        /// <summary>
        /// After the portion
        /// </summary>
        [EnumMember]
        [Description("Post")]
        Post,

        /// <summary>
        /// Both
        /// </summary>
        [EnumMember]
        [Description("Both")]
        Both,
    }

}

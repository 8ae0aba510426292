using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    /// <summary>
    /// Specifies the outcome of a validation
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public enum ValidationResultCode
    {
        /// <summary>
        /// Indicates success
        /// </summary>
        [EnumMember]
        Success,

        /// <summary>
        /// Indicates a validation Warning
        /// </summary>
        [EnumMember]
        Warn,

        /// <summary>
        /// Indicates a validation Error
        /// </summary>
        [EnumMember]
        Error,
    }
}

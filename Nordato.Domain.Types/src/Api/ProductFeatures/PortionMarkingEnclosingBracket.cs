using Nordato.Domain.Types.Licensing;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies the brackets that enclose a portion marking
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum PortionMarkingEnclosingBracket
    {
        /// <summary>
        /// Square brackets
        /// </summary>
        [EnumMember]
        [Description("[ ]")]
        SquareBrackets,

        /// <summary>
        /// Parentheses
        /// </summary>
        [EnumMember]
        [Description("( )")]
        Parentheses,

        /// <summary>
        /// Braces
        /// </summary>
        [EnumMember]
        [Description(@"{ }")]
        Braces,
    }

}

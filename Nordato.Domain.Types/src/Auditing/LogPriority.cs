using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Auditing
{
    /// <summary>
    /// Used to specify the two possible values for log priority
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum LogPriority
    {
        /// <summary>
        /// Standard priority used to indicate this log item should be entered in the standard way as defined in WCF services
        /// </summary>
        [EnumMember]
        Standard,

        /// <summary>
        /// High priority means this log item should be entered via separate WCF service that is more performant--used due to changes for correct logging with data migration
        /// </summary>
        [EnumMember]
        Immediate,
    }
}

using Nordato.Domain.Types.Licensing;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies the Event Log Level for configuration
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum EventLogLevel
    {
        /// <summary>
        /// Uses EventLogEntryType.Information to write event log
        /// </summary>
        [EnumMember]
        [Description("Info")]
        Info,

        /// <summary>
        /// Uses EventLogEntryType.Warning to write event log
        /// </summary>
        [EnumMember]
        [Description("Warning")]
        Warning,

        /// <summary>
        /// Uses EventLogEntryType.Error to write event log
        /// </summary>
        [EnumMember]
        [Description("Error")]
        Error,
    }

}

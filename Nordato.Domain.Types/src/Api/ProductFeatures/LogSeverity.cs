using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies the severity of a log entry
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum LogSeverity
    {
        /// <summary>
        /// Indicates a Severety of Emergency
        /// </summary>
        [EnumMember]
        [Description("Emergency")]
        Emergency,

        /// <summary>
        /// Indicates a Severety of Alert
        /// </summary>
        [EnumMember]
        [Description("Alert")]
        Alert,
       
        /// <summary>
        /// Indicates a Severety of Critical
        /// </summary>
        [EnumMember]
        [Description("Critical")]
        Critical,

        /// <summary>
        /// Indicates a Severety of Error
        /// </summary>
        [EnumMember]
        [Description("Error")]
        Error,

        /// <summary>
        /// Indicates a Severety of Warning
        /// </summary>
        [EnumMember]
        [Description("Warning")]
        Warning,

        /// <summary>
        /// Indicates a Severety of Notice
        /// </summary>
        [EnumMember]
        [Description("Notice")]
        Notice,

        /// <summary>
        /// Indicates a Severety of Infomational
        /// </summary>
        [EnumMember]
        [Description("Informational")]
        Informational,

        /// <summary>
        /// Indicates a Severety of Debug
        /// </summary>
        [EnumMember]
        [Description("Debug")]
        Debug
      
    }
}

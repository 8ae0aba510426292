using System.Runtime.Serialization;

namespace Nordato.Domain.Types.MetadataSystem.Policy
{
    /// <summary>
    /// An enumeration of the possible values for an obligation severity
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public enum ObligationSeverity
    {
        /// <summary>
        /// The obligations was produced at the informational level, an informational message to the user.
        /// </summary>
        [EnumMember]
        Info,

        /// <summary>
        /// The obligation was produced at the allow level, a response to the user that the result or action is allowed with any modifications.
        /// </summary>
        [EnumMember]
        Allow,

        /// <summary>
        /// The operation produced a warning level obligation.
        /// </summary>
        [EnumMember]
        Warn,

        /// <summary>
        /// The operation produced an error with the assesment of the environment, a response to the user that the result or action must be prevented.
        /// </summary>
        [EnumMember]
        Prevent,

        // Severities callers name beyond the ones above, appended so existing values stay.
        [EnumMember]
        Alert,

        [EnumMember]
        Error,

        [EnumMember]
        Critical,

        [EnumMember]
        Accepted,

        // Other names callers use; not data contract members, so never serialized.
        Allowed = Allow,
        Warning = Warn
    }
}

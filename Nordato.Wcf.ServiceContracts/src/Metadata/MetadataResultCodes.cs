/*
 * Defines three separate data contract enums with the same six members in the same order for RMS
 * decryption, encryption and protection-info results, so Success is 0 and is the default value of
 * each.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Metadata
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public enum DecryptionResultCode
    {
        /// <summary>
        /// An EnumMember with no Value is serialized by its name, so renaming a member breaks
        /// existing clients even though its number stays the same.
        /// </summary>
        [EnumMember]
        Success,
        [EnumMember]
        LicenseError,
        [EnumMember]
        ConfigurationError,
        [EnumMember]
        RequestError,
        [EnumMember]
        PolicyViolation,
        [EnumMember]
        PluginError
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public enum EncryptionResultCode
    {
        [EnumMember]
        Success,
        [EnumMember]
        LicenseError,
        [EnumMember]
        ConfigurationError,
        [EnumMember]
        RequestError,
        [EnumMember]
        PolicyViolation,
        [EnumMember]
        PluginError
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public enum RmsFilePropertiesResultCode
    {
        [EnumMember]
        Success,
        [EnumMember]
        LicenseError,
        [EnumMember]
        ConfigurationError,
        [EnumMember]
        RequestError,
        [EnumMember]
        PolicyViolation,
        [EnumMember]
        PluginError
    }
}

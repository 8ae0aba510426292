/*
 * Declares the Syslog connection settings, a remote address string and an int port, offered to the
 * audit log service client and server products under the system feature group.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel.DataAnnotations;
    using Nordato.Domain.Types;

    /// <summary>
    /// Defaults are written as text, so the port default is the string 6514 even though the
    /// property is an int. The attribute does not set the property, so a newly constructed instance
    /// holds port 0 until a value is assigned.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [ConfigurationFeature(
        "1590457d-57d9-4821-b569-3414baa739d5",
        "SyslogSettings",
        "Syslog Settings", 
        typeof(SystemFeatureGroup), 
        20,
        true,
        null)]
    [SupportedProduct(NordatoProduct.AuditLogServiceClient, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.AuditLogServiceServer, ConfigurationVersion.V1)]
    public class SyslogSettingsFeature : FeatureSummary
    {
        /// <summary>
        /// Syslog remote server address
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "8a5564d0-f702-404f-becf-5659e6711f98",
            ConfigurationSettingType.String,
            "SyslogRemoteAddress",
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Syslog Remote Server Address",
            "Select the remote address for the Syslog server",
            "")]
        public string SyslogRemoteAddress { get; set; }
        
        /// <summary>
        /// Syslog remote server port
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "0f2a0129-152e-4be0-ae14-f5d1da105dce",
            ConfigurationSettingType.Int,
            "SyslogRemotePort",
            20)]
        [ConfigurationFeatureSettingDefaults(
            "Syslog Remote Server Port",
            "Select the remote port for the Syslog server",
            "6514")]
        public int SyslogRemotePort { get; set; }
    }
}

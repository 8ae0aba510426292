/*
 * Defines the data contract that carries audit log settings for the AuditLogServiceClient and
 * AuditLogServiceServer products. It holds which loggers are enabled and a default set of
 * severities for all sources. For each of six named services it also holds a severity list and a
 * bool override flag. Each property is a plain auto-property whose attributes give it a setting
 * GUID, a setting kind and default text. The class holds no logic, so nothing here ties an
 * override flag to the matching severity list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    ///     Audit Log Severity Configuration Feature. Get or set whether an entry should be logged by Audit Log Config.
    /// </summary>
    [ConfigurationFeature("422d06af-10f5-4a22-91d2-c3fdc5bf1cbe", "AuditLogSeverity", "Audit Log Severity", typeof(EventLoggingFeatureGroup),
        18, true)]
    [SupportedProduct(NordatoProduct.AuditLogServiceClient, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.AuditLogServiceServer, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data")]
    public class AuditLogSeverityFeature : FeatureSummary
    {
        /// <summary>
        /// Severity list for the audit log service itself. Like the other per-service lists, it is
        /// an EnumMulti setting that names LogSeverity as its enum type, while the property holds
        /// LogSeverityEntry items.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("c369a694-9c4f-4f7e-83bd-4309543cad1f",
            ConfigurationSettingType.EnumMulti, "AuditLogServiceLogSeverities", typeof (LogSeverity), 0)]
        [ConfigurationFeatureSettingDefaults("Audit Log Service Severities",
            "Select log severities to log for the Audit Log Service", "")]
        public IEnumerable<LogSeverityEntry> AuditLogServiceLogSeverities { get; set; }

        /// <summary>
        /// Severity set for all sources. Its default text names four LogSeverity values separated
        /// by semicolons: Emergency, Alert, Critical and Error.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("9cbe0a25-b5e5-4c85-a606-05ffb862a61f",
            ConfigurationSettingType.EnumMulti, "DefaultLogSeverities", typeof (LogSeverity), 0)]
        [ConfigurationFeatureSettingDefaults("Default Source Severities",
            "Select log severities to log for all sources", "Emergency;Alert;Critical;Error")]
        public IEnumerable<LogSeverityEntry> DefaultLogSeverities { get; set; }

        /// <summary>
        /// Logger destinations follow the same EnumMulti pattern with a different enum,
        /// AuditLogLogger, and AuditLogLoggerEntry items. The semicolon-separated default names two
        /// destinations, TextFile and WindowsEventLog.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("057738d3-dee1-4cd5-adf4-3a01a16d4bbd",
            ConfigurationSettingType.EnumMulti, "EnabledLoggers", typeof (AuditLogLogger), 0)]
        [ConfigurationFeatureSettingDefaults("Enabled Loggers", "Select audit log destinations",
            "TextFile;WindowsEventLog")]
        public IEnumerable<AuditLogLoggerEntry> EnabledLoggers { get; set; }

        /// <summary>
        /// Every property in this class is declared in alphabetical order. DataContractSerializer
        /// writes members that have no explicit Order alphabetically, so the declaration order here
        /// matches the order on the wire.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("07adf80b-2ad0-46b0-a5ea-ca6c70355aa9",
            ConfigurationSettingType.EnumMulti, "ManagementServiceLogSeverities", typeof (LogSeverity), 0)]
        [ConfigurationFeatureSettingDefaults("Management Service Severities",
            "Select log severities to log for the Management Service", "")]
        public IEnumerable<LogSeverityEntry> ManagementServiceLogSeverities { get; set; }

        /// <summary>
        /// Severity list for the metadata service. The trailing 0 passed to the setting attribute
        /// is the same for all fourteen settings in this class, while the other features give their
        /// settings distinct numbers.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("1620a15e-436d-4423-8321-4d5c89f17dc8",
            ConfigurationSettingType.EnumMulti, "MetadataServiceLogSeverities", typeof (LogSeverity), 0)]
        [ConfigurationFeatureSettingDefaults("Metadata Service Severities",
            "Select log severities to log for the Metadata Service", "")]
        public IEnumerable<LogSeverityEntry> MetadataServiceLogSeverities { get; set; }

        /// <summary>
        /// First of six bool override settings, one for each service that also has its own severity
        /// list. Defaults are passed to the attribute as strings, so false appears as the text
        /// "false".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("2730b277-302d-465f-bdde-822ff6ccf629", ConfigurationSettingType.Bool,
            "OverrideForAuditLogService", 0)]
        [ConfigurationFeatureSettingDefaults("Override For Audit Log Service",
            "Override log severities to log for the Audit Log Service", "false")]
        public bool OverrideForAuditLogService { get; set; }

        /// <summary>
        /// Override flag for the management service; it sits beside ManagementServiceLogSeverities
        /// by name only.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("3dcbfa16-96a2-4ae2-b36f-c0c8d05389ab", ConfigurationSettingType.Bool,
            "OverrideForManagementService", 0)]
        [ConfigurationFeatureSettingDefaults("Override For Management Service",
            "Override log severities to log for the Management Service", "false")]
        public bool OverrideForManagementService { get; set; }

        /// <summary>
        /// Override flag for the metadata service, with default text "false".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("811e107d-1fa4-40a5-8c54-a86c69b66c6f", ConfigurationSettingType.Bool,
            "OverrideForMetadataService", 0)]
        [ConfigurationFeatureSettingDefaults("Override For Metadata Service",
            "Override log severities to log for the Metadata Service", "false")]
        public bool OverrideForMetadataService { get; set; }

        /// <summary>
        /// Override flag for the policy service, with its own setting GUID and the shared number 0.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("faa36e09-9826-4361-914b-e081c6e7ab58", ConfigurationSettingType.Bool,
            "OverrideForPolicyService", 0)]
        [ConfigurationFeatureSettingDefaults("Override For Policy Service",
            "Override log severities to log for the Policy Service", "false")]
        public bool OverrideForPolicyService { get; set; }

        /// <summary>
        /// Override flag for the settings service, with default text "false".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("f49dfc0c-d1e4-4722-8b34-2adb9aaff7df", ConfigurationSettingType.Bool,
            "OverrideForSettingsService", 0)]
        [ConfigurationFeatureSettingDefaults("Override For Settings Service",
            "Override log severities to log for the Settings Service", "false")]
        public bool OverrideForSettingsService { get; set; }

        /// <summary>
        /// Override flag for the web admin, the last of the six bools.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("483736d5-a930-44e3-a252-e86811c55f9f", ConfigurationSettingType.Bool,
            "OverrideForWebAdmin", 0)]
        [ConfigurationFeatureSettingDefaults("Override For Web Admin",
            "Override log severities to log for the Web Admin", "false")]
        public bool OverrideForWebAdmin { get; set; }

        /// <summary>
        /// Severity list for the policy service, an EnumMulti setting over LogSeverity.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("31a0d586-8ab3-48ca-8ab5-69b3e89db488",
            ConfigurationSettingType.EnumMulti, "PolicyServiceLogSeverities", typeof (LogSeverity), 0)]
        [ConfigurationFeatureSettingDefaults("Policy Service Severities",
            "Select log severities to log for the Policy Service", "")]
        public IEnumerable<LogSeverityEntry> PolicyServiceLogSeverities { get; set; }

        /// <summary>
        /// Severity list for the settings service, built the same way as the other per-service
        /// lists.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("8ecb588e-8cde-45a8-be3b-249857f137c7",
            ConfigurationSettingType.EnumMulti, "SettingsServiceLogSeverities", typeof (LogSeverity), 0)]
        [ConfigurationFeatureSettingDefaults("Settings Service Severities",
            "Select log severities to log for the Settings Service", "")]
        public IEnumerable<LogSeverityEntry> SettingsServiceLogSeverities { get; set; }

        /// <summary>
        /// Severity list for the web admin, the last member in alphabetical order.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("52103d09-93ba-4e1d-be35-60291cea396e",
            ConfigurationSettingType.EnumMulti, "WebAdminLogSeverities", typeof (LogSeverity), 0)]
        [ConfigurationFeatureSettingDefaults("Web Admin Severities", "Select log severities to log for the Web Admin",
            "")]
        public IEnumerable<LogSeverityEntry> WebAdminLogSeverities { get; set; }
    }
}

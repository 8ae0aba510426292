/*
 * Short and long display names for the suite's services, plus the Windows service names of the
 * distributed transaction coordinator, event log and message queuing services. These texts differ
 * from the dotted names in Constants.ServiceNames: 'Management Service' here against
 * 'NORDATO.Enterprise.Management' there.
 */
namespace Nordato.Domain.Types
{
    public static class NordatoConstants
    {
        public const string ManagementServiceName = "Management Service";
        public const string SettingsServiceName = "Settings Service";
        public const string PolicyServiceName = "Policy Service";
        public const string AuditLogServiceName = "Audit Log Service";
        public const string WebAdminConsoleName = "Web Admin Console";
        public const string MetadataServiceName = "Metadata Service";
        public const string ClientServiceName = "Client Service";
        public const string ManagementService = "Management";
        public const string SettingsService = "Settings";
        public const string PolicyService = "Policy";
        public const string AuditLogService = "Audit";
        public const string WebAdminConsole = "Admin";
        public const string MetadataService = "Metadata";
        public const string ClientService = "Client";
        public const string HealthMonitorService = "Health Monitor";
        public const string HealthSchedulerTask = "Health Task";
        public const string NordatoServicesName = "NORDATO Services";

        public const string MsdtcServiceName = "MSDTC";
        public const string EventLogServiceName = "eventlog";
        public const string MSMQServiceName = "MSMQ";
    }
}

/*
 * Declares the runtime audit contract: log entries built from an event id, name, message, severity
 * and audit parameters, and notification properties sent to a named channel and topic.
 */
namespace Nordato.Runtime.Audit {
    using System.Collections.Generic;
    using Nordato.Domain.Types.Api.ProductFeatures;
    using Nordato.Domain.Types.Auditing;
    using Nordato.Runtime.Monitoring;

    public interface IRuntimeAuditService : IMonitorableService {

        string ApplicationName { get; set; }
        void Log(int eventId, string eventName, string message, LogSeverity severity, LogPriority priority, AuditParameters auditParameters);
        /// <summary>
        /// This overload takes no LogPriority, so the priority recorded is left to the implementing
        /// class.
        /// </summary>
        void Log(int eventId, string eventName, string message, LogSeverity severity, AuditParameters auditParameters);

        void Notify(string channel, string topicName, List<NotificationProperty> properties);
    }
}

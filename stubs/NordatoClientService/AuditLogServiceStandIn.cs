// Stand-in for the Nordato client service: the audit log service. Entries and notifications are
// kept in memory and printed.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Auditing;
using Nordato.Wcf.Dialects;
using Nordato.Wcf.ServiceContracts;
using Nordato.Wcf.ServiceContracts.Audit;

namespace Nordato.ClientService.StandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class AuditLogServiceStandIn : CoreService, IAuditLogService, ICoreService
    {
        private readonly Action<string> log;

        public AuditLogServiceStandIn(Action<string> log)
        {
            this.log = log;
        }

        /// <summary>
        /// One line per log entry or notification received, in arrival order.
        /// </summary>
        public ConcurrentQueue<string> Received { get; } = new ConcurrentQueue<string>();

        protected override string ServiceNamespace
        {
            get { return Version1.ServiceContractNamespaces.AuditNamespace; }
        }

        protected override Dictionary<string, string> CompatibleNamespaces
        {
            get { return new Dictionary<string, string> { { this.ServiceNamespace, this.ServiceNamespace } }; }
        }

        bool ICoreService.Ping()
        {
            return CorePing.Ping(this, this.log);
        }

        public void Log(int eventId, string source, string userId, string operation, string message, LogSeverity logSeverity, Dictionary<string, string> optionalParameters, Dictionary<string, Dictionary<string, string>> optionalParameterLists)
        {
            this.Record(string.Format("{0} {1} {2} {3} {4}: {5}", eventId, source, userId, operation, logSeverity, message));
        }

        public void Log(int eventId, string source, string userId, string operation, string message, LogSeverity logSeverity, LogPriority logPriority, AuditParameters optionalParameters)
        {
            var parameters = optionalParameters == null ? string.Empty : string.Join(", ", optionalParameters.Select(p => p.Name + "=" + p.Value));
            this.Record(string.Format("{0} {1} {2} {3} {4} {5}: {6} [{7}]", eventId, source, userId, operation, logSeverity, logPriority, message, parameters));
        }

        public void SystemNotification(SystemNotificationRequest request)
        {
            var properties = request.Properties == null ? string.Empty : string.Join(", ", request.Properties.Select(p => p.Name + "=" + p.Value));
            this.Record(string.Format("notification {0} {1} {2} [{3}]", request.Source, request.Channel, request.TopicName, properties));
        }

        public Nordato.Wcf.ServiceContracts.Audit.GetCompatibilityResponse GetCompatibility(Nordato.Wcf.ServiceContracts.Audit.GetCompatibilityRequest request)
        {
            var response = new Nordato.Wcf.ServiceContracts.Audit.GetCompatibilityResponse();
            this.PopulateCompatibility(request, response);
            return response;
        }

        private void Record(string entry)
        {
            this.Received.Enqueue(entry);
            this.log("AuditLogService: " + entry);
        }
    }
}

/*
 * Declares the audit service contract. Log entries and system notifications go out as one-way
 * messages, so the call returns once the message is sent and no reply or fault comes back. The
 * compatibility check is a request-reply call that can fail with a ServiceFault.
 * SessionMode.Allowed lets the contract run over bindings with or without sessions. The request
 * and response data contracts for these operations follow the interface.
 */
using Nordato.Bus.Messages;
using Nordato.Wcf.FaultContracts;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Nordato.Wcf.ServiceContracts.Audit
{
    [ServiceContract(Namespace = "http://nordato.com/ent/ws/1/s/audit", SessionMode = SessionMode.Allowed)]
    public interface IAuditLogService : ICoreService
    {
        /// <summary>
        /// The compiler warns every caller of this overload. It takes loose dictionaries of
        /// parameters, where the Log2 overload takes a LogPriority and one AuditParameters object.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        [System.Obsolete("Use the method with AuditParameters argument")]
        void Log(int eventId, string source, string userId, string operation, string message, Nordato.Domain.Types.Api.ProductFeatures.LogSeverity logSeverity,
            Dictionary<string, string> optionalParameters, Dictionary<string, Dictionary<string, string>> optionalParameterLists);
        /// <summary>
        /// WCF requires operation names to be unique within a contract, so this C# overload of Log
        /// is exposed on the wire as Log2.
        /// </summary>
        [OperationContract(IsOneWay = true, Name = "Log2")]
        void Log(int eventId, string source, string userId, string operation, string message, Nordato.Domain.Types.Api.ProductFeatures.LogSeverity logSeverity, 
             Nordato.Domain.Types.Auditing.LogPriority logPriority, Nordato.Domain.Types.Auditing.AuditParameters optionalParameters);

        [OperationContract(IsOneWay = true)]
        void SystemNotification(SystemNotificationRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/audit/FaultAction")]
        GetCompatibilityResponse GetCompatibility(GetCompatibilityRequest request);
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/audit")]
    public class SystemNotificationRequest : BaseRequest
    {
        [DataMember]
        public string Source { get; set; }
        [DataMember]
        public string Channel { get; set; }
        [DataMember]
        public string TopicName { get; set; }
        [DataMember]
        public List<Nordato.Domain.Types.Auditing.NotificationProperty> Properties { get; set; }
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/audit")]
    public class GetCompatibilityRequest : BaseGetCompatibilityRequest {}
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/audit")]
    public class GetCompatibilityResponse : BaseGetCompatibilityResponse { }
}

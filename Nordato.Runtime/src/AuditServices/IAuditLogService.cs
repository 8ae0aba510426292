namespace Nordato.Runtime.AuditServices {
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ServiceModel;
    using Nordato.Domain.Types.Api.ProductFeatures;
    using Nordato.Domain.Types.Auditing;


    [GeneratedCode( "System.ServiceModel", "4.0.0.0" )]
    [ServiceContract(Namespace="http://nordato.com/ent/ws/1/s/audit", ConfigurationName="AuditServices.IAuditLogService")]
    public interface IAuditLogService {
        
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/c/ICoreService/Ping", ReplyAction="http://nordato.com/ent/ws/1/s/c/ICoreService/PingResponse")]
        [FaultContract(typeof(Nordato.Runtime.AuditServices.ServiceFault), Action="http://nordato.com/ent/ws/1/f/c/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        Nordato.Runtime.AuditServices.PingResponse Ping(Nordato.Runtime.AuditServices.PingRequest request);

        [OperationContract( IsOneWay = true, Action = "http://nordato.com/ent/ws/1/s/audit/IAuditLogService/Log" )]
        void Log(int eventId, string source, string userId, string operation, string message, LogSeverity logSeverity, Dictionary<string, string> optionalParameters, Dictionary<string, Dictionary<string, string>> optionalParameterLists);
        
        [OperationContract(IsOneWay = true, Action = "http://nordato.com/ent/ws/1/s/audit/IAuditLogService/Log2")]
        void Log2(int eventId, string source, string userId, string operation, string message, LogSeverity logSeverity, LogPriority logPriority, List<AuditParameter> optionalParameters);

        [OperationContract(IsOneWay=true, Action="http://nordato.com/ent/ws/1/s/audit/IAuditLogService/SystemNotification")]
        void SystemNotification(Nordato.Runtime.AuditServices.SystemNotificationRequest request);
        
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/audit/IAuditLogService/GetCompatibility", ReplyAction="http://nordato.com/ent/ws/1/s/audit/IAuditLogService/GetCompatibilityResponse")]
        [FaultContract(typeof(Nordato.Runtime.AuditServices.ServiceFault), Action="http://nordato.com/ent/ws/1/f/audit/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        Nordato.Runtime.AuditServices.GetCompatibilityResponse GetCompatibility(Nordato.Runtime.AuditServices.GetCompatibilityRequest request);
    }
}

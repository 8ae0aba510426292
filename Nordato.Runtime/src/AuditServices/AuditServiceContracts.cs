namespace Nordato.Runtime.AuditServices
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    // Client copies of the audit service's request and fault contracts that IAuditLogService
    // names, in the Version 1 namespaces of the server contracts.

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
    public class ServiceFault : IExtensibleDataObject
    {
        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string ExceptionType { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "BaseRequest", Namespace = "http://nordato.com/ent/ws/1/d/c")]
    [KnownType(typeof(SystemNotificationRequest))]
    [KnownType(typeof(GetCompatibilityRequest))]
    public class BaseRequest : IExtensibleDataObject, INotifyPropertyChanged
    {
        public BaseRequest()
        {
            this.RequestReceivedAt = DateTime.UtcNow;
        }

        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string CorrelationId { get; set; }

        [DataMember]
        public bool IsAuditable { get; set; }

        [DataMember]
        public string LanguageCode { get; set; }

        [DataMember]
        public Guid RequestId { get; set; }

        [DataMember]
        public DateTime RequestReceivedAt { get; set; }

        [DataMember]
        public string ServiceUser { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "BaseGetCompatibilityRequest", Namespace = "http://nordato.com/ent/ws/1/d/c")]
    public class BaseGetCompatibilityRequest : BaseRequest
    {
        [DataMember]
        public string ClientVersion { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "GetCompatibilityRequest", Namespace = "http://nordato.com/ent/ws/1/d/audit")]
    public class GetCompatibilityRequest : BaseGetCompatibilityRequest
    {
    }
}

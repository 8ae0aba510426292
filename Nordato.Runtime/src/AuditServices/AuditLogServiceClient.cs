namespace Nordato.Runtime.AuditServices {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemNotificationRequest", Namespace="http://nordato.com/ent/ws/1/d/audit")]
    [System.SerializableAttribute()]
    public class SystemNotificationRequest : BaseRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ChannelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<Nordato.Domain.Types.Auditing.NotificationProperty> PropertiesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SourceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TopicNameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Channel {
            get {
                return this.ChannelField;
            }
            set {
                if ((object.ReferenceEquals(this.ChannelField, value) != true)) {
                    this.ChannelField = value;
                    this.RaisePropertyChanged("Channel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Nordato.Domain.Types.Auditing.NotificationProperty> Properties {
            get {
                return this.PropertiesField;
            }
            set {
                if ((object.ReferenceEquals(this.PropertiesField, value) != true)) {
                    this.PropertiesField = value;
                    this.RaisePropertyChanged("Properties");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Source {
            get {
                return this.SourceField;
            }
            set {
                if ((object.ReferenceEquals(this.SourceField, value) != true)) {
                    this.SourceField = value;
                    this.RaisePropertyChanged("Source");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TopicName {
            get {
                return this.TopicNameField;
            }
            set {
                if ((object.ReferenceEquals(this.TopicNameField, value) != true)) {
                    this.TopicNameField = value;
                    this.RaisePropertyChanged("TopicName");
                }
            }
        }
    }
}
namespace Nordato.Runtime.AuditServices {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetCompatibilityResponse", Namespace="http://nordato.com/ent/ws/1/d/audit")]
    [System.SerializableAttribute()]
    public class GetCompatibilityResponse : BaseGetCompatibilityResponse {
    }
}
namespace Nordato.Runtime.AuditServices {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BaseGetCompatibilityResponse", Namespace="http://nordato.com/ent/ws/1/d/c")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Nordato.Runtime.AuditServices.GetCompatibilityResponse))]
    public class BaseGetCompatibilityResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsClientCompatibleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsClientLatestVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ServerVersionField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsClientCompatible {
            get {
                return this.IsClientCompatibleField;
            }
            set {
                if ((this.IsClientCompatibleField.Equals(value) != true)) {
                    this.IsClientCompatibleField = value;
                    this.RaisePropertyChanged("IsClientCompatible");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsClientLatestVersion {
            get {
                return this.IsClientLatestVersionField;
            }
            set {
                if ((this.IsClientLatestVersionField.Equals(value) != true)) {
                    this.IsClientLatestVersionField = value;
                    this.RaisePropertyChanged("IsClientLatestVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServerVersion {
            get {
                return this.ServerVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.ServerVersionField, value) != true)) {
                    this.ServerVersionField = value;
                    this.RaisePropertyChanged("ServerVersion");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
namespace Nordato.Runtime.AuditServices {
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Ping", WrapperNamespace="http://nordato.com/ent/ws/1/s/c", IsWrapped=true)]
    public class PingRequest {
    }
}
namespace Nordato.Runtime.AuditServices {
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PingResponse", WrapperNamespace="http://nordato.com/ent/ws/1/s/c", IsWrapped=true)]
    public class PingResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://nordato.com/ent/ws/1/s/c", Order=0)]
        public bool PingResult;
        
        public PingResponse() {
        }
        
        public PingResponse(bool PingResult) {
            this.PingResult = PingResult;
        }
    }
}
namespace Nordato.Runtime.AuditServices {
    using System.Collections.Generic;
    using System.ServiceModel.Channels;
    using System.ComponentModel;
    using System.ServiceModel;
    using Nordato.Domain.Types.Api.ProductFeatures;
    using Nordato.Domain.Types.Auditing;


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AuditLogServiceClient : System.ServiceModel.ClientBase<Nordato.Runtime.AuditServices.IAuditLogService>, Nordato.Runtime.AuditServices.IAuditLogService {
        
        public AuditLogServiceClient() {
        }
        
        public AuditLogServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AuditLogServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AuditLogServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AuditLogServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Nordato.Runtime.AuditServices.PingResponse Nordato.Runtime.AuditServices.IAuditLogService.Ping(Nordato.Runtime.AuditServices.PingRequest request) {
            return base.Channel.Ping(request);
        }
        
        public bool Ping() {
            Nordato.Runtime.AuditServices.PingRequest inValue = new Nordato.Runtime.AuditServices.PingRequest();
            Nordato.Runtime.AuditServices.PingResponse retVal = ((Nordato.Runtime.AuditServices.IAuditLogService)(this)).Ping(inValue);
            return retVal.PingResult;
        }

        public void Log(int eventId, string source, string userId, string operation, string message, LogSeverity logSeverity, Dictionary<string, string> optionalParameters, Dictionary<string, Dictionary<string, string>> optionalParameterLists)
        {
            base.Channel.Log(eventId, source, userId, operation, message, logSeverity, optionalParameters, optionalParameterLists);
        }

        public void Log2(int eventId, string source, string userId, string operation, string message, LogSeverity logSeverity, LogPriority logPriority, List<AuditParameter> optionalParameters)
        {
            base.Channel.Log2(eventId, source, userId, operation, message, logSeverity, logPriority, optionalParameters);
        }

        public void SystemNotification( Nordato.Runtime.AuditServices.SystemNotificationRequest request) {
            base.Channel.SystemNotification(request);
        }
        
        public Nordato.Runtime.AuditServices.GetCompatibilityResponse GetCompatibility(Nordato.Runtime.AuditServices.GetCompatibilityRequest request) {
            return base.Channel.GetCompatibility(request);
        }
    }
}

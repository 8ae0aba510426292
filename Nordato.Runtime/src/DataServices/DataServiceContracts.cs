#pragma warning disable 1591

namespace Nordato.Runtime.DataServices
{
    using Domain.Types;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    // Client copies of the data service's request, response and fault contracts that
    // IClientDataService names, in the Version 1 namespaces of the server contracts.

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
    public class BaseRequest : INotifyPropertyChanged, IExtensibleDataObject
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
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [KnownType(typeof(GetIconsRequest))]
    [KnownType(typeof(GetGlobalConfigurationRequest))]
    [KnownType(typeof(GetLoggedInUserConfigurationByProductRequest))]
    [KnownType(typeof(HasConfigurationChangedRequest))]
    [KnownType(typeof(GetSyncIntervalRequest))]
    [KnownType(typeof(GetActiveDirectoryGroupAttributesRequest))]
    [KnownType(typeof(GetActiveDirectoryUserAttributesRequest))]
    [KnownType(typeof(GetUserSettingRequest))]
    [KnownType(typeof(SetUserSettingRequest))]
    [KnownType(typeof(DeleteUserSettingRequest))]
    public class BaseGetRequest : BaseRequest
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetLoggedInUserConfigurationByProductRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public string LoggedInUser { get; set; }

        [DataMember]
        public NordatoProduct Product { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class HasConfigurationChangedRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public NordatoProduct Product { get; set; }

        [DataMember(IsRequired = true)]
        public DateTime ConfigurationLastModifiedDate { get; set; }

        [DataMember(IsRequired = false)]
        public Guid ConfigContainerId { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime ConfigContainerLastModifiedDate { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetSyncIntervalRequest : BaseGetRequest
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetActiveDirectoryGroupAttributesRequest : BaseGetRequest
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetActiveDirectoryGroupAttributesResponse : BaseGetResponse
    {
        [DataMember]
        public IEnumerable<string> GroupAttributes { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetActiveDirectoryUserAttributesRequest : BaseGetRequest
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetActiveDirectoryUserAttributesResponse : BaseGetResponse
    {
        [DataMember]
        public IEnumerable<string> UsreAttributes { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "BaseGetCompatibilityRequest", Namespace = "http://nordato.com/ent/ws/1/d/c")]
    [KnownType(typeof(GetCompatibilityRequest))]
    public class BaseGetCompatibilityRequest : BaseRequest
    {
        [DataMember]
        public string ClientVersion { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetCompatibilityRequest : BaseGetCompatibilityRequest
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetCompatibilityResponse : BaseGetCompatibilityResponse
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetUserSettingResponse : BaseGetResponse
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class DeleteUserSettingResponse : BaseGetResponse
    {
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "Ping", WrapperNamespace = "http://nordato.com/ent/ws/1/s/c", IsWrapped = true)]
    public class PingRequest
    {
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "PingResponse", WrapperNamespace = "http://nordato.com/ent/ws/1/s/c", IsWrapped = true)]
    public class PingResponse
    {
        [MessageBodyMember(Namespace = "http://nordato.com/ent/ws/1/s/c", Order = 0)]
        public bool PingResult;

        public PingResponse()
        {
        }

        public PingResponse(bool PingResult)
        {
            this.PingResult = PingResult;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "ClearCaches", WrapperNamespace = "http://nordato.com/ent/ws/1/s/c", IsWrapped = true)]
    public class ClearCachesRequest
    {
    }
}

#pragma warning restore 1591

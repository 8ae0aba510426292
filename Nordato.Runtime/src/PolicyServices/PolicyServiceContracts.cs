namespace Nordato.Runtime.PolicyServices
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Security.Claims;
    using System.ServiceModel;
    using Nordato.Domain.Types;

    // Client copies of the policy service's request, response and fault contracts that
    // IPolicyService names, in the Version 1 namespaces of the server contracts.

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
    [KnownType(typeof(BaseGetRequest))]
    [KnownType(typeof(GetRequiredPropertiesRequest))]
    [KnownType(typeof(GetCompatibilityRequest))]
    public class BaseRequest : IExtensibleDataObject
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

        [DataMember]
        public ClaimsIdentity UserClaims { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [KnownType(typeof(PolicyRequest))]
    [KnownType(typeof(PolicyInitRequest))]
    [KnownType(typeof(ToggleDebugLoggingRequest))]
    public class BaseGetRequest : BaseRequest
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class PolicyRequest : BaseGetRequest
    {
        public PolicyRequest()
        {
            this.Properties = new List<PolicyRequestProperty>();
        }

        [DataMember]
        public IList<PolicyRequestProperty> Properties { get; set; }

        [DataMember]
        public bool SuppressPolicyLogging { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class PolicyResponse : BaseResponse
    {
        [DataMember]
        public IList<PolicyResultAction> Actions { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string OutcomeCode { get; set; }

        [DataMember]
        public DateTime RequestDate { get; set; }

        [DataMember]
        public DateTime ResponseDate { get; set; }

        [DataMember]
        public RuleDiagnostics RuleDiagnostics { get; set; }

        [DataMember]
        public PolicyResponseStatusCode StatusCode { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class PolicyInitRequest : BaseGetRequest
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class PolicyInitResponse : BaseResponse
    {
        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public PolicyResponseStatusCode StatusCode { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class GetRequiredPropertiesRequest : BaseRequest
    {
        [DataMember]
        public IList<PolicyRequestProperty> ContextProperties { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class GetRequiredPropertiesResponse : BaseResponse
    {
        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public IList<string> RequiredProperties { get; set; }

        [DataMember]
        public bool RulesAreEmpty { get; set; }

        [DataMember]
        public PolicyResponseStatusCode StatusCode { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class ToggleDebugLoggingRequest : BaseGetRequest
    {
        [DataMember]
        public bool Enable { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    [KnownType(typeof(EnableDebugLoggingResponse))]
    [KnownType(typeof(DisableDebugLoggingResponse))]
    public class ToggleDebugLoggingResponse : BaseResponse
    {
        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public PolicyResponseStatusCode StatusCode { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class EnableDebugLoggingResponse : ToggleDebugLoggingResponse
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class DisableDebugLoggingResponse : ToggleDebugLoggingResponse
    {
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
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class GetCompatibilityRequest : BaseGetCompatibilityRequest
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class GetCompatibilityResponse : BaseGetCompatibilityResponse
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
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "ClearCaches", WrapperNamespace = "http://nordato.com/ent/ws/1/s/c", IsWrapped = true)]
    public class ClearCachesRequest
    {
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "ClearCachesResponse", WrapperNamespace = "http://nordato.com/ent/ws/1/s/c", IsWrapped = true)]
    public class ClearCachesResponse
    {
    }
}

using System;
using System.CodeDom.Compiler;
using System.ServiceModel;

namespace Nordato.Runtime.PolicyServices
{
    /// <summary>
    /// Common policy service messages
    /// </summary>
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace="http://nordato.com/ent/ws/1/s/policy", ConfigurationName="PolicyServices.IPolicyService")]
    public interface IPolicyService
    {
        /// <summary>
        /// Ping the core service for version information.
        /// </summary>
        /// <param name="request">Ping request includes a boolean to report binary size.</param>
        /// <returns>Response contains the version information plus the core service binary files size if requested.</returns>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/c/ICoreService/Ping", ReplyAction="http://nordato.com/ent/ws/1/s/c/ICoreService/PingResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/c/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        PingResponse Ping(PingRequest request);

        /// <summary>
        /// This message contract forces the core service to clear all server-side internal caches.
        /// </summary>
        /// <param name="request">Request for Clear Cache Operation.</param>
        /// <returns>Response for Clear Cache Operation.</returns>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/c/ICoreServiceRefresh/ClearCaches", ReplyAction="http://nordato.com/ent/ws/1/s/c/ICoreServiceRefresh/ClearCachesResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/c/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        ClearCachesResponse ClearCaches(ClearCachesRequest request);

        /// <summary>
        /// Method to evaluate a policy request.
        /// </summary>
        /// <param name="request">The request structure.</param>
        /// <returns>The policy response.</returns>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/policy/IPolicyService/EvaluatePolicyRequest", ReplyAction="http://nordato.com/ent/ws/1/s/policy/IPolicyService/EvaluatePolicyRequestResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/policy/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        PolicyResponse EvaluatePolicyRequest(PolicyRequest request);

        /// <summary>
        /// Obsolete.  Please use EvaluatePolicyRequest.
        /// </summary>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/policy/IPolicyService/EvaluatePolicies", ReplyAction="http://nordato.com/ent/ws/1/s/policy/IPolicyService/EvaluatePoliciesResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/policy/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        PolicyResponse EvaluatePolicies(PolicyRequest request);

        /// <summary>
        /// Indicates to the Policy Service that a new policy request has been generated.
        /// </summary>
        /// <param name="request">Initialization request.</param>
        /// <returns>Initialization response.</returns>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/policy/IPolicyService/InitPolicyRequest", ReplyAction="http://nordato.com/ent/ws/1/s/policy/IPolicyService/InitPolicyRequestResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/policy/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        PolicyInitResponse InitPolicyRequest(PolicyInitRequest request);

        /// <summary>
        /// Method to handle get required properties request.
        /// </summary>
        /// <param name="request">The request to execute the policy classifications specified in the PolicyRequest.</param>
        /// <returns>The response that tells what data is needed to apply the policy request.</returns>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/policy/IPolicyService/GetRequiredProperties", ReplyAction="http://nordato.com/ent/ws/1/s/policy/IPolicyService/GetRequiredPropertiesResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/policy/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        GetRequiredPropertiesResponse GetRequiredProperties(GetRequiredPropertiesRequest request);

        /// <summary>
        /// The method that reports back to the caller the compatible set of policy writers at any given moment.
        /// </summary>
        /// <param name="request">The request contains optional metadata target info.</param>
        /// <returns>The compatibility response.</returns>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/policy/IPolicyService/GetCompatibility", ReplyAction="http://nordato.com/ent/ws/1/s/policy/IPolicyService/GetCompatibilityResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/policy/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        GetCompatibilityResponse GetCompatibility(GetCompatibilityRequest request);

        /// <summary>
        /// The method that allows remote clients to enable debug logging for the current session.
        /// </summary>
        /// <param name="request">The request to enable or disable debug logging for the entire session.</param>
        /// <returns>The response that contains the debug level (e.g., enabled, disabled) after the operation is invoked.</returns>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/policy/IPolicyService/EnableDebugLogging", ReplyAction="http://nordato.com/ent/ws/1/s/policy/IPolicyService/EnableDebugLoggingResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/policy/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        EnableDebugLoggingResponse EnableDebugLogging(ToggleDebugLoggingRequest request);

        /// <summary>
        /// The method that allows remote clients to disable debug logging for the current session.
        /// </summary>
        /// <param name="request">The request to enable or disable debug logging for the entire session.</param>
        /// <returns>The response that contains the debug level (e.g., enabled, disabled) after the operation is invoked.</returns>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/policy/IPolicyService/DisableDebugLogging", ReplyAction="http://nordato.com/ent/ws/1/s/policy/IPolicyService/DisableDebugLoggingResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/policy/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        DisableDebugLoggingResponse DisableDebugLogging(ToggleDebugLoggingRequest request);
    }
}

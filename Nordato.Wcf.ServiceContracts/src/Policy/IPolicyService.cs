using System.ServiceModel;
using System.Threading.Tasks;
using Nordato.Wcf.FaultContracts;

namespace Nordato.Wcf.ServiceContracts.Policy
{

    /// <summary>
    /// Unlike the metadata contracts, no session is required here, so each call should carry all
    /// the state it needs in its request.
    /// </summary>
    [ServiceContract(Namespace = "http://nordato.com/ent/ws/1/s/policy")]
    public interface IPolicyService : ICoreServiceRefresh, ICoreService
    {
        /// <summary>
        /// Accepts a policy request (heart beat or new policy evaluation request) and returns the evaluated ClassificationLabel (and appropriate CORE properties such as WatermarkScript)
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/policy/FaultAction")]
        PolicyResponse EvaluatePolicyRequest(PolicyRequest request);

        /// <summary>
        /// Accepts a policy request (heart beat or new policy evaluation request) and returns the evaluated ClassificationLabel (and appropriate CORE properties such as WatermarkScript)
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/policy/FaultAction")]
        PolicyResponse EvaluatePolicies(PolicyRequest request);

        /// <summary>
        /// Starts a policy exchange and returns the initial policy data for the caller.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/policy/FaultAction")]
        PolicyInitResponse InitPolicyRequest(PolicyInitRequest request);

        /// <summary>
        /// Returns the properties the caller must supply for policy evaluation.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/policy/FaultAction")]
        GetRequiredPropertiesResponse GetRequiredProperties(GetRequiredPropertiesRequest request);

        /// <summary>
        /// Turns on debug logging; enabling and disabling share one request type.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/policy/FaultAction")]
        EnableDebugLoggingResponse EnableDebugLogging(ToggleDebugLoggingRequest request);

        /// <summary>
        /// Turns off debug logging, taking the same request type as EnableDebugLogging.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/policy/FaultAction")]
        DisableDebugLoggingResponse DisableDebugLogging(ToggleDebugLoggingRequest request);

        /// <summary>
        /// Same compatibility call as on the management and metadata services.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/policy/FaultAction")]
        GetCompatibilityResponse GetCompatibility(GetCompatibilityRequest request);


    }

    /// <summary>
    /// Task-based form of IPolicyService; WCF maps each Async method to the operation without the
    /// suffix, so these names must stay paired with the synchronous contract in the same namespace.
    /// </summary>
    [ServiceContract(Namespace = "http://nordato.com/ent/ws/1/s/policy", Name = "IPolicyService")]
    public interface IPolicyServiceAsync : ICoreServiceRefresh, ICoreService
    {
        /// <summary>
        /// Accepts a policy request (heart beat or new policy evaluation request) and returns the evaluated ClassificationLabel (and appropriate CORE properties such as WatermarkScript)
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/policy/FaultAction")]
        Task<PolicyResponse> EvaluatePolicyRequestAsync(PolicyRequest request);

        /// <summary>
        /// Accepts a policy request (heart beat or new policy evaluation request) and returns the evaluated ClassificationLabel (and appropriate CORE properties such as WatermarkScript)
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/policy/FaultAction")]
        Task<PolicyResponse> EvaluatePoliciesAsync(PolicyRequest request);

        /// <summary>
        /// Maps to GetRequiredProperties on the synchronous contract.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/policy/FaultAction")]
        Task<GetRequiredPropertiesResponse> GetRequiredPropertiesAsync(GetRequiredPropertiesRequest request);
    }
}

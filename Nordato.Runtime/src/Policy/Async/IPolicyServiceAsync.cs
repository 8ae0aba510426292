using System.ServiceModel;
using System.Threading.Tasks;
using Nordato.Runtime.PolicyServices;

namespace Nordato.Runtime.Policy.Async
{
    /// <summary>
    /// Defines a policy request service.
    /// </summary>
    [ServiceContract(Namespace = "http://nordato.com/ent/ws/1/s/policy", Name = "IPolicyService")]
    public interface IPolicyServiceAsync
    {
        /// <summary>
        /// Evaluates a policy request.
        /// </summary>
        /// <param name="request">The inbound policy request.</param>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(Nordato.Runtime.PolicyServices.ServiceFault), Action = "http://nordato.com/ent/ws/1/f/policy/FaultAction")]
        Task<PolicyResponse> EvaluatePolicyRequestAsync(PolicyRequest request);

        /// <summary>
        /// Obsolete.  Please use EvaluatePolicyRequestAsync.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(Nordato.Runtime.PolicyServices.ServiceFault), Action = "http://nordato.com/ent/ws/1/f/policy/FaultAction")]
        Task<PolicyResponse> EvaluatePoliciesAsync(PolicyRequest request);

        /// <summary>
        /// Gets the list of required properties for a policy request.
        /// </summary>
        /// <param name="request">The inbound policy request.</param>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(Nordato.Runtime.PolicyServices.ServiceFault), Action = "http://nordato.com/ent/ws/1/f/policy/FaultAction")]
        Task<GetRequiredPropertiesResponse> GetRequiredPropertiesAsync(GetRequiredPropertiesRequest request);
    }
}

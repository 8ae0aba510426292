// Stand-in for the Nordato client service: the policy service. Every request is allowed with
// nothing to do: no actions and no required properties.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Nordato.Domain.Types;
using Nordato.Wcf.Dialects;
using Nordato.Wcf.ServiceContracts;
using Nordato.Wcf.ServiceContracts.Policy;

namespace Nordato.ClientService.StandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class PolicyServiceStandIn : CoreService, IPolicyService, ICoreService
    {
        private readonly Action<string> log;

        public PolicyServiceStandIn(Action<string> log)
        {
            this.log = log;
        }

        protected override string ServiceNamespace
        {
            get { return Version1.ServiceContractNamespaces.PolicyNamespace; }
        }

        protected override Dictionary<string, string> CompatibleNamespaces
        {
            get { return new Dictionary<string, string> { { this.ServiceNamespace, this.ServiceNamespace } }; }
        }

        bool ICoreService.Ping()
        {
            return CorePing.Ping(this, this.log);
        }

        public void ClearCaches()
        {
            this.log("PolicyService: ClearCaches");
        }

        public PolicyResponse EvaluatePolicyRequest(PolicyRequest request)
        {
            this.log(string.Format("PolicyService: EvaluatePolicyRequest with {0} properties from {1}", request.Properties == null ? 0 : request.Properties.Count, request.ServiceUser));
            return new PolicyResponse
            {
                RequestId = request.RequestId,
                RequestDate = request.RequestReceivedAt,
                ResponseDate = DateTime.UtcNow,
                StatusCode = PolicyResponseStatusCode.Success,
                Actions = new List<PolicyResultAction>(),
            };
        }

        public PolicyResponse EvaluatePolicies(PolicyRequest request)
        {
            return this.EvaluatePolicyRequest(request);
        }

        public PolicyInitResponse InitPolicyRequest(PolicyInitRequest request)
        {
            return new PolicyInitResponse { RequestId = request.RequestId, StatusCode = PolicyResponseStatusCode.Success };
        }

        public GetRequiredPropertiesResponse GetRequiredProperties(GetRequiredPropertiesRequest request)
        {
            return new GetRequiredPropertiesResponse
            {
                RequestId = request.RequestId,
                RequiredProperties = new List<string>(),
                RulesAreEmpty = true,
                StatusCode = PolicyResponseStatusCode.Success,
            };
        }

        public EnableDebugLoggingResponse EnableDebugLogging(ToggleDebugLoggingRequest request)
        {
            return new EnableDebugLoggingResponse { RequestId = request.RequestId, StatusCode = PolicyResponseStatusCode.Success };
        }

        public DisableDebugLoggingResponse DisableDebugLogging(ToggleDebugLoggingRequest request)
        {
            return new DisableDebugLoggingResponse { RequestId = request.RequestId, StatusCode = PolicyResponseStatusCode.Success };
        }

        public Nordato.Wcf.ServiceContracts.Policy.GetCompatibilityResponse GetCompatibility(Nordato.Wcf.ServiceContracts.Policy.GetCompatibilityRequest request)
        {
            var response = new Nordato.Wcf.ServiceContracts.Policy.GetCompatibilityResponse();
            this.PopulateCompatibility(request, response);
            return response;
        }
    }
}

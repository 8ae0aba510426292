using System;
using Nordato.Domain.Types.Helpers.TextTemplating;
using Nordato.Runtime.Monitoring;
using Nordato.Runtime.PolicyServices;

namespace Nordato.Runtime.Policy 
{

    /// <summary>
    /// Defines a policy request service.
    /// </summary>
    public interface IPolicyService : IMonitorableService
    {
        /// <summary>
        /// Evaluates a request, and determines what classification(s) needs
        /// to be applied to the target specified in the request.
        /// </summary>
        PolicyResponse EvaluatePolicyRequest(PolicyRequest request, ITextTemplateContext evaluationContext = null);

        /// <summary>
        /// Gets the required properties for a policy request.
        /// </summary>
        GetRequiredPropertiesResponse GetRequiredProperties(GetRequiredPropertiesRequest request);

        /// <summary>
        /// Initializes a policy request.
        /// </summary>
        PolicyInitResponse InitPolicyRequest(PolicyInitRequest request);

        /// <summary>
        /// Obsolete.  Please use EvaluatePolicyRequest instead.
        /// </summary>
        PolicyResponse EvaluatePolicies(PolicyRequest request, ITextTemplateContext evaluationContext = null);

        /// <summary>
        /// Enables or disables debug logging.
        /// </summary>
        ToggleDebugLoggingResponse ToggleDebugLogging(ToggleDebugLoggingRequest request, ITextTemplateContext evaluationContext = null);
    }


    /// <summary>
    /// Defines a contract for an extension to the Runtime Policy Service.
    /// </summary>
    public interface IRuntimePolicyExtension
    {

        /// <summary>
        /// Attaches the extension to an event source.
        /// </summary>
        /// <param name="eventSource">The event source.</param>
        void OnAttached(IRuntimePolicyServiceEvents eventSource);

        /// <summary>
        /// Detaches the extension from an event source.
        /// </summary>
        /// <param name="eventSource">The event source.</param>
        void OnDetached(IRuntimePolicyServiceEvents eventSource);
    }
}

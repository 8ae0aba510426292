using Nordato.Domain.Types.Helpers.TextTemplating;
using Nordato.Runtime.PolicyServices;

namespace Nordato.Runtime.Policy 
{
    /// <summary>
    /// Handles a BeforeInitPolicyRequest event.
    /// </summary>
    /// <param name="request">The initialization request.</param>
    public delegate void BeforeInitPolicyRequestHandler(PolicyInitRequest request);

    /// <summary>
    /// Handles an AfterInitPolicyRequest event.
    /// </summary>
    /// <param name="request">The initialization request.</param>
    /// <param name="response">The initialization response.</param>
    public delegate void AfterInitPolicyRequestHandler(PolicyInitRequest request, PolicyInitResponse response);

    /// <summary>
    /// Handles a BeforeGetRequiredProperties event.
    /// </summary>
    /// <param name="request">The request to get required properties for a policy.</param>
    public delegate void BeforeGetRequiredPropertiesHandler(GetRequiredPropertiesRequest request);

    /// <summary>
    /// Handles an AfterGetRequiredProperties event.
    /// </summary>
    /// <param name="request">The request to get required properties for a policy.</param>
    /// <param name="response">The response to get required properties for a policy.</param>
    public delegate void AfterGetRequiredPropertiesHandler(GetRequiredPropertiesRequest request, GetRequiredPropertiesResponse response);

    /// <summary>
    /// Handles a BeforeEvaluatePolicyRequest event.
    /// </summary>
    /// <param name="request">The evaluation request.</param>
    /// <param name="evaluationContext">The <see cref="ITextTemplateContext"/> to use when evaluating.</param>
    public delegate void BeforeEvaluatePolicyRequestHandler(PolicyRequest request, ITextTemplateContext evaluationContext);

    /// <summary>
    /// Handles an AfterEvaluatePolicyRequest event.
    /// </summary>
    /// <param name="request">The evaluation request.</param>
    /// <param name="response">The evaluation response.</param>
    /// <param name="evaluationContext">The <see cref="ITextTemplateContext"/> used when evaluating.</param>
    public delegate void AfterEvaluatePolicyRequestHandler(PolicyRequest request, PolicyResponse response, ITextTemplateContext evaluationContext);

    /// <summary>
    /// An interface that defines events for a Runtime Policy Service.
    /// </summary>
    public interface IRuntimePolicyServiceEvents
    {
        /// <summary>
        /// Event that is fired before each new initialization request.
        /// </summary>
        event BeforeInitPolicyRequestHandler BeforeInitPolicyRequest;

        /// <summary>
        /// Event that is fired after each new initialization request.
        /// </summary>        
        event AfterInitPolicyRequestHandler AfterInitPolicyRequest;

        /// <summary>
        /// Event that is fired before each new "get required properties" request.
        /// </summary>        
        event BeforeGetRequiredPropertiesHandler BeforeGetRequiredProperties;

        /// <summary>
        /// Event that is fired after each new "get required properties" request.
        /// </summary>
        event AfterGetRequiredPropertiesHandler AfterGetRequiredProperties;


        /// <summary>
        /// Event that is fired before each new evaluation request.
        /// <see cref="BeforeEvaluatePolicyRequestHandler"/>
        /// </summary>
        event BeforeEvaluatePolicyRequestHandler BeforeEvaluatePolicyRequest;

        /// <summary>
        /// Event that is fired after each new evaluation request.
        /// <see cref="AfterEvaluatePolicyRequestHandler"/>
        /// </summary>
        event AfterEvaluatePolicyRequestHandler AfterEvaluatePolicyRequest;
    }
}

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
    /// <summary>
    /// Represents the interface for a policy evaluation engine.
    /// </summary>
    public interface IPropertyEvaluationEngine
    {
        /// <summary>
        /// Evaluates a document body using the specified policy.
        /// </summary>
        /// <param name="evalContext">The eval context.</param>
        void Evaluate(IEvalContext evalContext);        
    }
}

namespace Nordato.Domain.Types.MetadataSystem.Policy
{
    /// <summary>
    /// Represents the basic API for collecting obligations together.
    /// </summary>
    public interface IObligationCollector
    {
        /// <summary>
        /// Adds an obligation to the collection.
        /// </summary>
        /// <param name="obligation">The obligation to add into the collection.</param>
        void Add(PolicyObligation obligation);
    }
}

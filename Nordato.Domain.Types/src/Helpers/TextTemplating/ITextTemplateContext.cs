namespace Nordato.Domain.Types.Helpers.TextTemplating
{
    /// <summary>
    /// Provides the interface by which a text template gets its data values.
    /// </summary>
    public interface ITextTemplateContext
    {
        /// <summary>
        /// Calculates the value of the specified (key, parameters).
        /// </summary>
        /// <param name="key">Key identifying the value to read.</param>
        /// <param name="parameters">Parameters for the lookup.</param>
        /// <param name="value">Value of the specified key.</param>
        /// <returns>True if the value was successfully read, false otherwise.</returns>
        /// <remarks>
        /// If the key or parameters are invalid, false is returned.
        /// </remarks>
        bool Evaluate(string key, string parameters, out object value);
    }
}

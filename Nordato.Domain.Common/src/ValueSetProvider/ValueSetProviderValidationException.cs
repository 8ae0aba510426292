using System;

namespace Nordato.Domain.Common.ValueSetProvider
{
    /// <summary>
    /// Provides an exception type to wrap exceptions thrown while attempting to validate various aspects of a value set provider
    /// </summary>
    public class ValueSetProviderValidationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValueSetProviderValidationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ValueSetProviderValidationException(string message) : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueSetProviderValidationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ValueSetProviderValidationException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}

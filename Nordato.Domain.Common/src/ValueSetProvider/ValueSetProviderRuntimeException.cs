using System;

namespace Nordato.Domain.Common.ValueSetProvider
{
    /// <summary>
    /// Provides an exception type to wrap exceptions thrown while attempting to connect to a value set provider
    /// </summary>
    public class ValueSetProviderRuntimeException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValueSetProviderRuntimeException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ValueSetProviderRuntimeException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}

using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// An exception thrown when an uniqueness rule is violated.
    /// </summary>
    public class MultipleMatchesFoundException : NordatoDomainException
    {
        /// <summary>
        /// Initializes a new instance of <see cref="MultipleMatchesFoundException"/>.
        /// </summary>
        public MultipleMatchesFoundException()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of <see cref="MultipleMatchesFoundException"/> with a specified message.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        public MultipleMatchesFoundException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Initializes a new instance of <see cref="MultipleMatchesFoundException"/> with a specified message and an inner exception.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        /// <param name="innerException">Exception that occurs during this operation.</param>
        public MultipleMatchesFoundException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Initializes an instance of <see cref="MultipleMatchesFoundException"/> with streaming data.
        /// </summary>
        /// <param name="info">The streaming data.</param>
        /// <param name="context">The streaming context.</param>
        public MultipleMatchesFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}

using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// An exception thrown when a pre-condition requirement (ie. fetching data) is violated.
    /// </summary>
    public class NoMatchesFoundException : NordatoDomainException
    {
        /// <summary>
        /// Initializes a new instance of <see cref="NoMatchesFoundException"/>.
        /// </summary>
        public NoMatchesFoundException()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of <see cref="NoMatchesFoundException"/> with a specified message.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        public NoMatchesFoundException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Initializesa new instance of <see cref="NoMatchesFoundException"/> for a specified message and an inner exception.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        /// <param name="innerException">Exception that occurs during this operation.</param>
        public NoMatchesFoundException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Initializes a new instance of <see cref="NoMatchesFoundException"/> with streaming data.
        /// </summary>
        /// <param name="info">The streaming data.</param>
        /// <param name="context">The streaming context.</param>
        public NoMatchesFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}

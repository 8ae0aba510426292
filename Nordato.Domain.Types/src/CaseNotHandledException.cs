using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// An exception thrown when a case is not handled
    /// </summary>
    public class CaseNotHandledException : NordatoDomainException
    {
        /// <summary>
        /// Parameterless form. Like the other three, it only passes its arguments through to
        /// NordatoDomainException.
        /// </summary>
        public CaseNotHandledException()
            : base()
        {

        }

        /// <summary>
        /// Constructs a new instance of <see cref="CaseNotHandledException"/> with a specified message.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        public CaseNotHandledException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Constructs a new instance of <see cref="CaseNotHandledException"/> with a specified message and an inner exception.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        /// <param name="innerException">Exception that occurs during this operation.</param>
        public CaseNotHandledException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Constructs an instance of <see cref="CaseNotHandledException"/> with streaming data.
        /// </summary>
        /// <param name="info">The streaming data.</param>
        /// <param name="context">The streaming context.</param>
        public CaseNotHandledException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}

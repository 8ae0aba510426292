using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// An exception resulting from a TITUS domain error.
    /// </summary>
    [Serializable]
    public class NordatoDomainException : Exception
    {
        /// <summary>
        /// Initializes a new instance of <see cref="NordatoDomainException"/>.
        /// </summary>
        public NordatoDomainException()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of <see cref="NordatoDomainException"/> with a specified message.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        public NordatoDomainException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Initializes a new instance of <see cref="NordatoDomainException"/> with a specified message and an inner exception.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        /// <param name="innerException">Exception that occurs during this operation.</param>
        public NordatoDomainException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Initializes an instance of <see cref="NordatoDomainException"/> with streaming data.
        /// </summary>
        /// <param name="info">The streaming data.</param>
        /// <param name="context">The streaming context.</param>
        protected NordatoDomainException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}

using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// An exception thrown when a data object conversion of some sort occurs
    /// </summary>
    public class DtoConversionException : NordatoDomainException
    {
        /// <summary>
        /// Constructs a new instance of <see cref="DtoConversionException"/>.
        /// </summary>
        public DtoConversionException()
            : base()
        {

        }

        /// <summary>
        /// Constructs a new instance of <see cref="DtoConversionException"/> with a specified message.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        public DtoConversionException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Constructs a new instance of <see cref="DtoConversionException"/> with a specified message and an inner exception.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        /// <param name="innerException">Exception that occurs during this operation.</param>
        public DtoConversionException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Constructs an instance of <see cref="DtoConversionException"/> with streaming data.
        /// </summary>
        /// <param name="info">The streaming data.</param>
        /// <param name="context">The streaming context.</param>
        public DtoConversionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}

using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// An exception thrown when an erroneous WCF configuration setting occurs.
    /// </summary>
    public class WcfConfigurationException : NordatoDomainException
    {

        /// <summary>
        /// Parameterless form, with no message. The other constructors pass their arguments
        /// straight to NordatoDomainException.
        /// </summary>
        public WcfConfigurationException()
            : base()
        {

        }

        /// <summary>
        /// Constructs a new instance of <see cref="WcfConfigurationException"/> with a specified message.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        public WcfConfigurationException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Constructs a new instance of <see cref="WcfConfigurationException"/> with a specified message and an inner exception.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        /// <param name="innerException">Exception that occurs during this operation.</param>
        public WcfConfigurationException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Constructs an instance of <see cref="WcfConfigurationException"/> with streaming data.
        /// </summary>
        /// <param name="info">The streaming data.</param>
        /// <param name="context">The streaming context.</param>
        public WcfConfigurationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}

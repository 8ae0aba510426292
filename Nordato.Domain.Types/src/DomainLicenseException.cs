using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// Represents errors about an invalid domain license.
    /// </summary>
    public class DomainLicenseException : LicenseException
    {
        /// <summary>
        /// Constructs a new instance of <see cref="DomainLicenseException"/>.
        /// </summary>
        public DomainLicenseException()
            :base()
        { }

        /// <summary>
        /// Constructs a new instance of <see cref="DomainLicenseException"/> with a specified message.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        public DomainLicenseException(string message)
            : base(message)
        { }

        /// <summary>
        /// Constructs a new instance of <see cref="DomainLicenseException"/> with a specified message and an inner exception.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        /// <param name="innerException">Exception that occurs during this operation.</param>
        public DomainLicenseException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Constructs an instance of <see cref="DomainLicenseException"/> with streaming data.
        /// </summary>
        /// <param name="info">The streaming data.</param>
        /// <param name="context">The streaming context.</param>
        public DomainLicenseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    /// <summary>
    /// Represents errors about an expired license.
    /// </summary>
    public class ExpiredLicenseException : LicenseException
    {
        /// <summary>
        /// Constructs a new instance of <see cref="ExpiredLicenseException"/>.
        /// </summary>
        public ExpiredLicenseException()
            : base()
        { }

        /// <summary>
        /// Constructs a new instance of <see cref="ExpiredLicenseException"/> with a specified message.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        public ExpiredLicenseException(string message)
            : base(message)
        { }

        /// <summary>
        /// Constructs a new instance of <see cref="ExpiredLicenseException"/> with a specified message and an inner exception.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        /// <param name="innerException">Exception that occurs during this operation.</param>
        public ExpiredLicenseException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Constructs an instance of <see cref="ExpiredLicenseException"/> with streaming data.
        /// </summary>
        /// <param name="info">The streaming data.</param>
        /// <param name="context">The streaming context.</param>
        public ExpiredLicenseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}

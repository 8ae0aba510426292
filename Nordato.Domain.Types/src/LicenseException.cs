using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// Represents errors about a license.
    /// </summary>
    [Serializable]
    public class LicenseException : NordatoDomainException
    {
        /// <summary>
        /// The base parameterless constructor runs implicitly.
        /// </summary>
        public LicenseException()
        { }

        public LicenseException(string message)
            : base(message)
        { }

        public LicenseException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Serialization constructor, through which the runtime rebuilds a [Serializable]
        /// exception.
        /// </summary>
        public LicenseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}

/*
 * Defines a serializable exception type with a parameterless constructor, a constructor taking a
 * message and an inner exception, and the serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Common
{
    [Serializable]
    public class EndpointAddressHelperException : Exception
    {
        public EndpointAddressHelperException()
        {
        }

        public EndpointAddressHelperException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected EndpointAddressHelperException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

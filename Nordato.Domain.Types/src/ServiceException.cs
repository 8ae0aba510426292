/*
 * Domain exception that records whether it wraps a WCF FaultException, which is a fault reported
 * by a service. Only the constructor that takes a message and inner exception can set this flag;
 * the other constructors leave it false.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// Common exception to use on the domain
    /// </summary>
    public class ServiceException : Exception
    {
        public ServiceException()
        {
            WasExceptionFromService = false;
        }

        public ServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
            WasExceptionFromService = innerException is FaultException;
        }

        public ServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            WasExceptionFromService = false;
        }

        public bool WasExceptionFromService { get; private set; }
    }
}

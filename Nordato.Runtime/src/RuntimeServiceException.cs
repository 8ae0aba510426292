/*
 * Exception for failures in runtime service calls. It records whether the inner exception was a
 * WCF FaultException, and can carry the service URI and contract name of the failing call.
 */
namespace Nordato.Runtime
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// Represents exceptions that arise from the Runtime Services
    /// </summary>
    public class RuntimeServiceException : Exception
    {
        public RuntimeServiceException()
        {
            this.WasExceptionFromService = false;
        }

        public RuntimeServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
            // FaultException<T> derives from FaultException, so typed faults also count; a null
            // inner exception gives false.
            var fe = innerException as FaultException;
            this.WasExceptionFromService = (fe != null);
        }

        public RuntimeServiceException(string message, Exception innerException, Uri serviceUri, string serviceContractName)
            : base(message, innerException)
        {
            var fe = innerException as FaultException;

            this.WasExceptionFromService = (fe != null);
            this.ServiceUri = serviceUri;
            this.ServiceContractName = serviceContractName;
        }

        /// <summary>
        /// Deserialised instances report false, with a null URI and contract name.
        /// </summary>
        public RuntimeServiceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.WasExceptionFromService = false;
        }

        public bool WasExceptionFromService { get; private set; }

        public Uri ServiceUri { get; private set; }

        public string ServiceContractName { get; private set; }
    }
}

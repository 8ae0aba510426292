/*
 * Service client built on the base class's ChannelFactory that can wrap an exception together with
 * the factory's current endpoint address and contract name.
 */
namespace Nordato.Runtime
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// The high-level help class that wraps channel factories into individual service 
    /// clients of the specified service type.
    /// </summary>
    public class DisposableServiceClient<T> : DisposableServiceClientBase<T>
        where T : class
    {
        public DisposableServiceClient(string serviceRegistryPath, string serviceBaseName, int defaultPort)
            :
            base(serviceRegistryPath, serviceBaseName, defaultPort)
        {
        }

        /// <summary>
        /// Address and contract are read from Factory when this is called; once Dispose has cleared
        /// Factory they come out as null and an empty string.
        /// </summary>
        protected Exception CreateRuntimeException(string message, Exception exception)
        {
            return new RuntimeServiceException(message, exception, this.GetEndpointAddress(), this.GetContractName());
        }

        /// <summary>
        /// Returns null if Factory, its Endpoint or the endpoint's Address is missing.
        /// </summary>
        private Uri GetEndpointAddress()
        {
            Uri endpointAddress = null;

            if (Factory != null && Factory.Endpoint != null && Factory.Endpoint.Address != null)
            {
                endpointAddress = Factory.Endpoint.Address.Uri;
            }

            return endpointAddress;
        }

        private string GetContractName()
        {
            string endpointContractName = string.Empty;

            if (Factory != null && Factory.Endpoint != null && Factory.Endpoint.Contract != null)
            {
                endpointContractName = Factory.Endpoint.Contract.Name;
            }

            return endpointContractName;
        }
    }
}

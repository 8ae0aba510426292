/*
 * Talks to a service in the same domain over a ChannelFactory built for a TCP endpoint, which
 * EndPointAddressHelper resolves from a registry path, a service base name and a default port.
 * CreateService creates a new channel for each call with a ten-minute operation timeout.
 * CreateContext opens an OperationContextScope on that channel, which adds the operation-id header
 * to outgoing messages. Only EndpointNotFoundException counts as the service being unavailable.
 * Dispose closes the factory once, and after that the address and contract report null and empty.
 */
namespace Nordato.Runtime
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using log4net;
    using Nordato.Domain.Types.Helpers;

    /// <summary>
    /// Represents a channel helper to be used to communicate with services
    /// running in the same domain. 
    /// </summary>
    public class InternalChannelHelper<T> : ChannelHelperBase<T>
        where T : class
    {
        /// <summary>
        /// Minutes applied as OperationTimeout to each channel created by CreateService.
        /// </summary>
        private const int OperationTimeoutMinutes = 10;

        #region Constructors

        public InternalChannelHelper(string serviceRegistryPath, string serviceBaseName, int defaultPort, ILog logger, IFaultExceptionResolver faultExceptionResolver)
            :
            base(logger, faultExceptionResolver)
        {
            var endPointHelper = new EndPointAddressHelper();

            Uri endPointUri = endPointHelper.GetTcpEndpointAddressWithServiceName(serviceRegistryPath, serviceBaseName,
                                                                                  defaultPort);
            Binding binding = endPointHelper.CreateBinding(endPointUri);

            // Initialise the channel factory or SOAP channel
            this.PotentialServiceUnavailableExceptions = new List<Type>()
                                                         {
                                                             typeof (EndpointNotFoundException)
                                                         };


            this.Factory = new ChannelFactory<T>(binding, endPointUri.ToString());

            // Marks the helper live; IsDisposed is already false by default.
            this.IsDisposed = false;
        }

        #endregion

        #region Fields and Properties

        /// <summary>
        /// Null once Dispose has cleared Factory, so exceptions wrapped after disposal carry no
        /// address.
        /// </summary>
        protected override Uri EndpointAddress
        {
            get
            {
                Uri endpointAddress = null;

                if (this.Factory != null && this.Factory.Endpoint != null && this.Factory.Endpoint.Address != null)
                {
                    endpointAddress = this.Factory.Endpoint.Address.Uri;
                }

                return endpointAddress;
            }
        }

        protected override string ContractName
        {
            get
            {
                string endpointContractName = string.Empty;

                // Returns the WCF contract name of the factory's endpoint, or an empty string if
                // any part of the chain is missing.
                if (this.Factory != null && this.Factory.Endpoint != null && this.Factory.Endpoint.Contract != null)
                {
                    endpointContractName = this.Factory.Endpoint.Contract.Name;
                }

                return endpointContractName;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Disposes managed resources and then suppresses finalization.
        /// </summary>
        public override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The scope makes the channel's context current until it is disposed, which lets the
        /// operation-id header attach to the call; a null channel gives a null context.
        /// </summary>
        internal override IDisposable CreateContext(IClientChannel channel)
        {
            return RuntimeOperationContext.CreateOperationContextScope(channel);
        }

        /// <summary>
        /// Creates a new channel on every call and fails once disposal has cleared Factory.
        /// </summary>
        internal override T CreateService()
        {
            var result = this.Factory.CreateChannel();

            var channel = result as IClientChannel;
            if (channel != null)
            {
                // Overrides the binding's timeout for this channel only.
                channel.OperationTimeout = TimeSpan.FromMinutes(OperationTimeoutMinutes);
            }

            return result;
        }

        /// <summary>
        /// Idempotent; only the isDisposing path disposes and clears the factory.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (this.IsDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                if (this.Factory != null)
                {
                    ((IDisposable)this.Factory).Dispose();
                    this.Factory = null;
                }
            }

            this.IsDisposed = true;
        }

        #endregion
    }
}

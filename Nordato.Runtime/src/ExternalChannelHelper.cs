/*
 * Channel helper for a proxy that was created elsewhere and passed in. It has no channel factory:
 * CreateService returns the supplied instance every time, and CreateContext returns one shared
 * context that does nothing on Dispose. The endpoint address comes from IChannelInformation, the
 * contract name from the proxy's runtime class, and the unavailability list from the channel
 * information.
 */
namespace Nordato.Runtime
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using log4net;
    using Nordato.Domain.Types.Helpers;
        
    /// <summary>
    /// Dispose does nothing, so callers can use the same using pattern they use with
    /// InternalChannelHelper's OperationContextScope.
    /// </summary>
    internal class ExternalChannelContext : IDisposable
    {
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            
        }
    }

    /// <summary>
    /// Represents a channel helper to be used to communicate with services
    /// running in another domains.
    /// </summary>
    public class ExternalChannelHelper<T> : ChannelHelperBase<T>
        where T : class
    {
        #region Fields and Properties

        private readonly T clientService;
        private readonly IChannelInformation channelInformation;

        /// <summary>
        /// A single instance is shared by all calls; because disposing it has no effect, reusing it
        /// after a using block changes nothing.
        /// </summary>
        private readonly ExternalChannelContext externalChannelContext = new ExternalChannelContext();

        protected override Uri EndpointAddress
        {
            get
            {
                Uri endpointAddress = null;

                // Returns null when no channel information was given.
                if (this.channelInformation != null)
                {
                    endpointAddress = this.channelInformation.ServiceUri;
                }

                return endpointAddress;
            }
        }

        protected override string ContractName
        {
            get
            {
                string endpointContractName = string.Empty;

                if (this.clientService != null)
                {
                    // This is the runtime class name of the proxy, not a WCF contract name; an
                    // empty string is returned when no proxy was given.
                    endpointContractName = this.clientService.GetType().Name;
                }

                return endpointContractName;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// channelInformation is dereferenced here, so it must not be null.
        /// </summary>
        public ExternalChannelHelper(T clientService, IChannelInformation channelInformation, ILog logger, IFaultExceptionResolver faultExceptionResolver)
            : base(logger, faultExceptionResolver)
        {
            this.clientService = clientService;
            this.channelInformation = channelInformation;

            this.PotentialServiceUnavailableExceptions = channelInformation.PotentialServiceUnavailableExceptions;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only marks the helper as disposed; the supplied proxy is left untouched.
        /// </summary>
        public override void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Returns the same instance on every call; no channel is created.
        /// </summary>
        internal override T CreateService()
        {
            return this.clientService;
        }

        internal override IDisposable CreateContext(IClientChannel channel)
        {
            return this.externalChannelContext;
        }

        protected override void Dispose(bool isDisposing)
        {
            this.IsDisposed = true;
        }

        #endregion
    }
}

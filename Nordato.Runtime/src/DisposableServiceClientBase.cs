/*
 * Builds a ChannelFactory for a TCP endpoint that EndPointAddressHelper resolves, and hands out
 * channels from it. Each channel from CreateService gets a ten-minute operation timeout. Dispose
 * disposes the factory once and clears it, and CheckForIsDisposed lets subclasses guard their
 * calls against later use.
 */
namespace Nordato.Runtime
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using Nordato.Domain.Types.Helpers;

    public class DisposableServiceClientBase<T> : IDisposable
        where T : class
    {
        /// <summary>
        /// Applied as OperationTimeout to every channel created by CreateService.
        /// </summary>
        private const int OperationTimeoutMinutes = 10;
        private bool isDisposed;

        /// <summary>
        /// The binding is chosen by the helper from the resolved URI, and the factory is created
        /// against that URI's string form.
        /// </summary>
        public DisposableServiceClientBase(string serviceRegistryPath, string serviceBaseName, int defaultPort)
        {
            var endPointHelper = new EndPointAddressHelper();
            var endPointUri = endPointHelper.GetTcpEndpointAddressWithServiceName(serviceRegistryPath, serviceBaseName, defaultPort);
            Binding binding = endPointHelper.CreateBinding(endPointUri);

            this.Factory = new ChannelFactory<T>(binding, endPointUri.ToString());
            this.isDisposed = false;
        }

        /// <summary>
        /// Private, so subclasses must go through the three-argument constructor, which creates the
        /// factory.
        /// </summary>
        private DisposableServiceClientBase()
        {
        }

        protected ChannelFactory<T> Factory { get; set; }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void SetImpersonationLevel(System.Security.Principal.TokenImpersonationLevel tokenImpersonationLevel)
        {
            if (this.Factory.Credentials != null)
            {
                this.Factory.Credentials.Windows.AllowedImpersonationLevel = tokenImpersonationLevel;
            }
        }

        /// <summary>
        /// Each call creates a new channel. Factory is null after Dispose, so this has to run
        /// before disposal.
        /// </summary>
        public T CreateService()
        {
            var result = this.Factory.CreateChannel();
            var channel = result as IClientChannel;
            // The timeout is set only when the channel implements IClientChannel; otherwise the
            // binding's own timeout applies.
            if (channel != null)
            {
                channel.OperationTimeout = TimeSpan.FromMinutes(OperationTimeoutMinutes);
            }

            return result;
        }

        /// <summary>
        /// Idempotent through isDisposed. The factory is released only on the isDisposing path,
        /// which Dispose() takes.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (this.isDisposed)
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

            this.isDisposed = true;
        }

        protected void CheckForIsDisposed(Type targetType)
        {
            if (this.isDisposed)
            {
                throw new ObjectDisposedException(targetType.FullName);
            }
        }
    }
}

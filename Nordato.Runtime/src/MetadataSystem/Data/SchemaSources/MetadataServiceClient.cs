/*
 * Fetches a value set from the metadata service over a new WCF channel for each request, at
 * impersonation level. GetValueSet closes the channel on success and aborts it on failure,
 * disposes it in every case, and turns any exception into a runtime exception that names the
 * provider id.
 */
using System.ServiceModel;
using System.Security.Principal;

using Nordato.Domain.Types.Extensions;
using Nordato.Runtime.Logging;
using Nordato.Runtime.MetadataServices;

namespace Nordato.Runtime.MetadataSystem.Data.SchemaSources
{
    /// <summary>
    /// Immutable WCF client for the metadata service.
    /// </summary>
    internal class MetadataServiceClient : DisposableServiceClient<MetadataServices.IMetadataService>
    {
        public MetadataServiceClient()
            : base("MetadataServicePort", "MetadataService", 34340)
        { }

        /// <summary>
        /// Gets a value set.
        /// </summary>
        /// <param name="request">The arguments constituting the request.</param>
        /// <returns>The requested value set</returns>
        public MetadataValueSetResponse GetValueSet(MetadataValueSetRequest request)
        {
            CheckForIsDisposed(GetType());

            IClientChannel proxy = null;

            try
            {
                SetImpersonationLevel(TokenImpersonationLevel.Impersonation);

                var service = CreateService();
                proxy = service as IClientChannel;
                var response = service.GetValueSet(request);

                // Close is used after a successful call; the catch block uses Abort instead,
                // because a faulted WCF channel cannot be closed gracefully.
                if (proxy != null) { proxy.Close(); }

                return response;
            }
            catch (System.Exception e)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error(e);
                }
                if (proxy != null) { proxy.Abort(); }
                // The message names the exception type and the provider id, and the original
                // exception is passed on as the inner exception.
                var message = string.Format("An {0} was caught when getting value sets from value set provider id = {1}. See inner exception for details.", e.GetType().FullName, request.ProviderId);
                throw CreateRuntimeException(message, e);
            }
            finally
            {
                // Runs after either Close or Abort, so the channel is disposed on every path where
                // it was created.
                if (proxy != null) { proxy.Dispose(); }
            }
        }
    }
}

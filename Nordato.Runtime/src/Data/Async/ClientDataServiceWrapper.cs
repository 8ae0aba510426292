/*
 * Exposes an asynchronous settings client through a synchronous interface. Each method passes its
 * request unchanged to the matching async call, runs it through Task.Run and waits on the task's
 * Result, handing back the response as is. The only shared state is the async client captured by
 * the constructor. Nothing is cached, retried or translated, so behaviour and errors come from
 * that client.
 */
#pragma warning disable 1591

namespace Nordato.Runtime.Data.Async
{
    using System;
    using System.Threading.Tasks;
    using DataServices;

    /// <summary>
    /// Adapts the async client to the synchronous contract by blocking on each task.
    /// </summary>
    public class ClientDataServiceWrapper : IClientDataService
    {
        /// <summary>
        /// Set once by the constructor and never null afterwards, so the forwarding methods need no
        /// null check of their own.
        /// </summary>
        private readonly IClientDataServiceAsync settingsClient;

        public ClientDataServiceWrapper(IClientDataServiceAsync settingsClient)
        {
            // Rejecting null here makes the mistake appear at construction, rather than later as a
            // NullReferenceException wrapped in an AggregateException on the first call.
            if (settingsClient == null)
            {
                throw new ArgumentNullException("settingsClient");
            }

            this.settingsClient = settingsClient;
        }

        public PingResponse Ping(PingRequest request)
        {
            // Result blocks the calling thread; a faulted task surfaces as AggregateException, not
            // the inner fault.
            return Task.Run(() => this.settingsClient.Ping(request)).Result;
        }

        public ClearCachesResponse ClearCaches(ClearCachesRequest request)
        {
            // Task.Run starts the async call on a thread-pool thread with no synchronization
            // context, so continuations inside it do not wait for the caller's blocked thread to
            // become free.
            return Task.Run(() => this.settingsClient.ClearCaches(request)).Result;
        }

        public GetGlobalConfigurationResponse GetGlobalConfiguration(GetGlobalConfigurationRequest request)
        {
            return Task.Run(() => this.settingsClient.GetGlobalConfiguration(request)).Result;
        }

        public GetLoggedInUserConfigurationByProductResponse GetLoggedInUserConfigurationByProduct(GetLoggedInUserConfigurationByProductRequest request)
        {
            return Task.Run(() => this.settingsClient.GetLoggedInUserConfigurationByProduct(request)).Result;
        }

        public GetLoggedInUserConfigurationByProductResponse GetLoggedInUserConfigurationByProductAndRetrieveAllConfigurations(GetLoggedInUserConfigurationByProductRequest request)
        {
            // Calls the same async operation as the plain configuration lookup, so both methods
            // return the same data here.
            return Task.Run(() => this.settingsClient.GetLoggedInUserConfigurationByProduct(request)).Result;
        }

        public HasConfigurationChangedResponse HasConfigurationChanged(HasConfigurationChangedRequest request)
        {
            return Task.Run(() => this.settingsClient.HasConfigurationChanged(request)).Result;
        }

        public GetSyncIntervalResponse UseSyncInterval(GetSyncIntervalRequest request)
        {
            return Task.Run(() => this.settingsClient.UseSyncInterval(request)).Result;
        }

        public GetActiveDirectoryGroupAttributesResponse GetActiveDirectoryGroupAttributes(GetActiveDirectoryGroupAttributesRequest request)
        {
            return Task.Run(() => this.settingsClient.GetActiveDirectoryGroupAttributes(request)).Result;
        }

        public GetActiveDirectoryUserAttributesResponse GetActiveDirectoryUserAttributes(GetActiveDirectoryUserAttributesRequest request)
        {
            return Task.Run(() => this.settingsClient.GetActiveDirectoryUserAttributes(request)).Result;
        }

        public GetCompatibilityResponse GetCompatibility(GetCompatibilityRequest request)
        {
            return Task.Run(() => this.settingsClient.GetCompatibility(request)).Result;
        }

        public GetUserSettingResponse GetUserSetting(GetUserSettingRequest request)
        {
            return Task.Run(() => this.settingsClient.GetUserSetting(request)).Result;
        }

        public SetUserSettingResponse SetUserSetting(SetUserSettingRequest request)
        {
            // Because Result waits for the task to complete, the setting write has finished or
            // failed by the time this method returns.
            return Task.Run(() => this.settingsClient.SetUserSetting(request)).Result;
        }

        public DeleteUserSettingResponse RemoveUserSetting(DeleteUserSettingRequest request)
        {
            // The sync contract takes a DeleteUserSettingRequest under the name RemoveUserSetting,
            // and the request goes unchanged to the async method of that same name.
            return Task.Run(() => this.settingsClient.RemoveUserSetting(request)).Result;
        }

        public GetIconsResponse GetIcons(GetIconsRequest request)
        {
            // As in every other member, a null response from the async client reaches the caller
            // unchanged.
            return Task.Run(() => this.settingsClient.GetIcons(request)).Result;
        }
    }
}

#pragma warning restore 1591

// Stand-in for the Nordato client service: the data service. User settings are kept in memory;
// configuration requests are answered with no configuration (nothing to do).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Nordato.Domain.Types.Api;
using Nordato.Wcf.Dialects;
using Nordato.Wcf.ServiceContracts;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.ClientService.StandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DataServiceStandIn : CoreService, IClientDataService, ICoreService
    {
        private readonly Action<string> log;
        private readonly ConcurrentDictionary<string, string> settings = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public DataServiceStandIn(Action<string> log)
        {
            this.log = log;
        }

        protected override string ServiceNamespace
        {
            get { return Version1.ServiceContractNamespaces.DataNamespace; }
        }

        protected override Dictionary<string, string> CompatibleNamespaces
        {
            get { return new Dictionary<string, string> { { this.ServiceNamespace, this.ServiceNamespace } }; }
        }

        bool ICoreService.Ping()
        {
            return CorePing.Ping(this, this.log);
        }

        public void ClearCaches()
        {
            this.log("DataService: ClearCaches");
        }

        public GetGlobalConfigurationResponse GetGlobalConfiguration(GetGlobalConfigurationRequest request)
        {
            this.log(string.Format("DataService: GetGlobalConfiguration {0}", request.Product));
            return new GetGlobalConfigurationResponse { RequestId = request.RequestId, ProductName = request.Product.ToString() };
        }

        public GetLoggedInUserConfigurationByProductResponse GetLoggedInUserConfigurationByProduct(GetLoggedInUserConfigurationByProductRequest request)
        {
            this.log(string.Format("DataService: GetLoggedInUserConfigurationByProduct {0} for {1}", request.Product, request.LoggedInUser));
            return new GetLoggedInUserConfigurationByProductResponse { RequestId = request.RequestId };
        }

        public GetLoggedInUserConfigurationByProductResponse GetLoggedInUserConfigurationByProductAndRetrieveAllConfigurations(GetLoggedInUserConfigurationByProductRequest request)
        {
            return this.GetLoggedInUserConfigurationByProduct(request);
        }

        public HasConfigurationChangedResponse HasConfigurationChanged(HasConfigurationChangedRequest request)
        {
            return new HasConfigurationChangedResponse { RequestId = request.RequestId, HasConfigurationChanged = false };
        }

        public GetSyncIntervalResponse UseSyncInterval(GetSyncIntervalRequest request)
        {
            return new GetSyncIntervalResponse { RequestId = request.RequestId };
        }

        public GetActiveDirectoryGroupAttributesResponse GetActiveDirectoryGroupAttributes(GetActiveDirectoryGroupAttributesRequest request)
        {
            return new GetActiveDirectoryGroupAttributesResponse { RequestId = request.RequestId, GroupAttributes = new string[0] };
        }

        public GetActiveDirectoryUserAttributesResponse GetActiveDirectoryUserAttributes(GetActiveDirectoryUserAttributesRequest request)
        {
            return new GetActiveDirectoryUserAttributesResponse { RequestId = request.RequestId, UsreAttributes = new string[0] };
        }

        public Nordato.Wcf.ServiceContracts.Data.GetCompatibilityResponse GetCompatibility(Nordato.Wcf.ServiceContracts.Data.GetCompatibilityRequest request)
        {
            var response = new Nordato.Wcf.ServiceContracts.Data.GetCompatibilityResponse();
            this.PopulateCompatibility(request, response);
            return response;
        }

        public GetUserSettingResponse GetUserSetting(GetUserSettingRequest request)
        {
            var values = new Dictionary<string, string>();
            string value;
            if (this.settings.TryGetValue(Key(request.UserName, request.SettingName), out value))
            {
                values[request.SettingName] = value;
            }

            this.log(string.Format("DataService: GetUserSetting {0} for {1}: {2}", request.SettingName, request.UserName, value ?? "(none)"));
            return new GetUserSettingResponse { RequestId = request.RequestId, SettingValues = values };
        }

        public SetUserSettingResponse SetUserSetting(SetUserSettingRequest request)
        {
            this.settings[Key(request.UserName, request.SettingName)] = request.SettingValue;
            this.log(string.Format("DataService: SetUserSetting {0} for {1}", request.SettingName, request.UserName));
            return new SetUserSettingResponse { RequestId = request.RequestId };
        }

        public DeleteUserSettingResponse RemoveUserSetting(DeleteUserSettingRequest request)
        {
            string removed;
            this.settings.TryRemove(Key(request.UserName, request.SettingName), out removed);
            return new DeleteUserSettingResponse { RequestId = request.RequestId };
        }

        public GetIconsResponse GetIcons(GetIconsRequest request)
        {
            return new GetIconsResponse { Icons = Enumerable.Empty<Icon>().ToList() };
        }

        public void Dispose()
        {
        }

        private static string Key(string userName, string settingName)
        {
            return userName + "|" + settingName;
        }
    }
}

/*
 * WCF message contract and client proxy for the remote data service. ClientDataServiceClient
 * derives from ClientBase, so each operation forwards its request to base.Channel, which is built
 * from the endpoint configuration or binding given to the constructor. Ping and ClearCaches are
 * implemented explicitly for the interface and are also exposed as parameterless methods that
 * build an empty request.
 */
#pragma warning disable 1591

namespace Nordato.Runtime.DataServices {
    
    /// <summary>
    /// Empty response body for ClearCaches. IsWrapped makes the SOAP body a ClearCachesResponse
    /// element in the given namespace with no children.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="ClearCachesResponse", WrapperNamespace="http://nordato.com/ent/ws/1/s/c", IsWrapped=true)]
    public class ClearCachesResponse {
        
        public ClearCachesResponse() {
        }
    }
    
    /// <summary>
    /// This class is generated for the purpose of calling services.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ClientDataServiceClient : System.ServiceModel.ClientBase<Nordato.Runtime.DataServices.IClientDataService>, Nordato.Runtime.DataServices.IClientDataService {
        
        /// <summary>
        /// Uses the client endpoint configured for IClientDataService in the application
        /// configuration file.
        /// </summary>
        public ClientDataServiceClient() {
        }
        
        /// <summary>
        /// Picks a configured endpoint by name. The next two overloads also replace its address,
        /// given as a string or as an EndpointAddress.
        /// </summary>
        public ClientDataServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ClientDataServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ClientDataServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Builds the channel entirely from code, so no configuration file is needed.
        /// </summary>
        public ClientDataServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        /// <summary>
        /// Explicit implementation: callers holding the interface send the raw request, while
        /// callers holding the class use the parameterless Ping below.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Nordato.Runtime.DataServices.PingResponse Nordato.Runtime.DataServices.IClientDataService.Ping(Nordato.Runtime.DataServices.PingRequest request) {
            return base.Channel.Ping(request);
        }
        
        /// <summary>
        /// Sends an empty PingRequest through the explicit implementation and returns only the
        /// PingResult flag.
        /// </summary>
        public bool Ping() {
            Nordato.Runtime.DataServices.PingRequest inValue = new Nordato.Runtime.DataServices.PingRequest();
            Nordato.Runtime.DataServices.PingResponse retVal = ((Nordato.Runtime.DataServices.IClientDataService)(this)).Ping(inValue);
            return retVal.PingResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Nordato.Runtime.DataServices.ClearCachesResponse Nordato.Runtime.DataServices.IClientDataService.ClearCaches(Nordato.Runtime.DataServices.ClearCachesRequest request) {
            return base.Channel.ClearCaches(request);
        }
        
        /// <summary>
        /// Same pattern as Ping, but the empty ClearCachesResponse is discarded.
        /// </summary>
        public void ClearCaches() {
            Nordato.Runtime.DataServices.ClearCachesRequest inValue = new Nordato.Runtime.DataServices.ClearCachesRequest();
            ((Nordato.Runtime.DataServices.IClientDataService)(this)).ClearCaches(inValue);
        }
        
        /// <summary>
        /// Each remaining operation passes straight through to the channel with no mapping, so its
        /// request and response types are the service's message contracts.
        /// </summary>
        public Nordato.Runtime.DataServices.GetGlobalConfigurationResponse GetGlobalConfiguration(Nordato.Runtime.DataServices.GetGlobalConfigurationRequest request) {
            return base.Channel.GetGlobalConfiguration(request);
        }
        
        public Nordato.Runtime.DataServices.GetLoggedInUserConfigurationByProductResponse GetLoggedInUserConfigurationByProduct(Nordato.Runtime.DataServices.GetLoggedInUserConfigurationByProductRequest request) {
            return base.Channel.GetLoggedInUserConfigurationByProduct(request);
        }
        
        /// <summary>
        /// Takes the same request and response types as GetLoggedInUserConfigurationByProduct but
        /// calls a separate service operation.
        /// </summary>
        public Nordato.Runtime.DataServices.GetLoggedInUserConfigurationByProductResponse GetLoggedInUserConfigurationByProductAndRetrieveAllConfigurations(Nordato.Runtime.DataServices.GetLoggedInUserConfigurationByProductRequest request) {
            return base.Channel.GetLoggedInUserConfigurationByProductAndRetrieveAllConfigurations(request);
        }
        
        public Nordato.Runtime.DataServices.HasConfigurationChangedResponse HasConfigurationChanged(Nordato.Runtime.DataServices.HasConfigurationChangedRequest request) {
            return base.Channel.HasConfigurationChanged(request);
        }
        
        public Nordato.Runtime.DataServices.GetSyncIntervalResponse UseSyncInterval(Nordato.Runtime.DataServices.GetSyncIntervalRequest request) {
            return base.Channel.UseSyncInterval(request);
        }
        
        public Nordato.Runtime.DataServices.GetActiveDirectoryGroupAttributesResponse GetActiveDirectoryGroupAttributes(Nordato.Runtime.DataServices.GetActiveDirectoryGroupAttributesRequest request) {
            return base.Channel.GetActiveDirectoryGroupAttributes(request);
        }
        
        public Nordato.Runtime.DataServices.GetActiveDirectoryUserAttributesResponse GetActiveDirectoryUserAttributes(Nordato.Runtime.DataServices.GetActiveDirectoryUserAttributesRequest request) {
            return base.Channel.GetActiveDirectoryUserAttributes(request);
        }
        
        public Nordato.Runtime.DataServices.GetCompatibilityResponse GetCompatibility(Nordato.Runtime.DataServices.GetCompatibilityRequest request) {
            return base.Channel.GetCompatibility(request);
        }
        
        /// <summary>
        /// Used by DataService.GetUserSetting, which keeps only the first of the returned setting
        /// values.
        /// </summary>
        public Nordato.Runtime.DataServices.GetUserSettingResponse GetUserSetting(Nordato.Runtime.DataServices.GetUserSettingRequest request) {
            return base.Channel.GetUserSetting(request);
        }
        
        /// <summary>
        /// Used by DataService.UpdateUserSetting, which does not read the response.
        /// </summary>
        public Nordato.Runtime.DataServices.SetUserSettingResponse SetUserSetting(Nordato.Runtime.DataServices.SetUserSettingRequest request) {
            return base.Channel.SetUserSetting(request);
        }
        
        public Nordato.Runtime.DataServices.DeleteUserSettingResponse RemoveUserSetting(Nordato.Runtime.DataServices.DeleteUserSettingRequest request) {
            return base.Channel.RemoveUserSetting(request);
        }

        /// <summary>
        /// Used by DataService.GetIcon, which reads only the first icon in the response.
        /// </summary>
        public Nordato.Runtime.DataServices.GetIconsResponse GetIcons(Nordato.Runtime.DataServices.GetIconsRequest request) {
            return base.Channel.GetIcons(request);
        }
    }
}
#pragma warning restore 1591

namespace Nordato.Runtime.DataServices {
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    
    
    [GeneratedCode( "System.ServiceModel", "4.0.0.0" )]
    [ServiceContract(Namespace="http://nordato.com/ent/ws/1/s/data", ConfigurationName="DataServices.IClientDataService")]
    public interface IClientDataService {
        
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/c/ICoreService/Ping", ReplyAction="http://nordato.com/ent/ws/1/s/c/ICoreService/PingResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/c/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        PingResponse Ping(PingRequest request);
        
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/c/ICoreServiceRefresh/ClearCaches", ReplyAction="http://nordato.com/ent/ws/1/s/c/ICoreServiceRefresh/ClearCachesResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/c/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        ClearCachesResponse ClearCaches(ClearCachesRequest request);
        
        /// <summary>
        /// Gets the configuration for any Nordato Product.
        /// </summary>
        /// <param name="request">Get the product configuration for any Nordato Product.</param>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetGlobalConfiguration", ReplyAction="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetGlobalConfigurationResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/data/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        GetGlobalConfigurationResponse GetGlobalConfiguration(GetGlobalConfigurationRequest request);

        /// <summary>
        /// Gets the configuration for the logged in user and the specified Nordato product.
        /// </summary>
        /// <param name="request">Get the configuration for the logged in user and the specified Nordato product.</param>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetLoggedInUserConfigurationByProduct", ReplyAction="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetLoggedInUserConfigurationByProductResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/data/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        GetLoggedInUserConfigurationByProductResponse GetLoggedInUserConfigurationByProduct(GetLoggedInUserConfigurationByProductRequest request);

        /// <summary>
        /// Gets the configuration for the logged in user and the specified Nordato product, as well as retrieves all configurations.
        /// </summary>
        /// <param name="request">Get the configuration for the logged in user and the specified Nordato product, as well as retrieves all configurations.</param>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetLoggedInUserConfigurationByProductAndRetrieveAllConfigurations", ReplyAction="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetLoggedInUserConfigurationByProductAndRetrieveAllConfigurationsResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/data/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        GetLoggedInUserConfigurationByProductResponse GetLoggedInUserConfigurationByProductAndRetrieveAllConfigurations(GetLoggedInUserConfigurationByProductRequest request);

        /// <summary>
        /// Using the product kinds configuration last modified for the given product, this grabs the current configuration last modified and returns whether they are different or not.
        /// </summary>
        /// <param name="request">Based on the product kind, this service determines when the last time configuration changes were made.</param>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/data/IClientDataService/HasConfigurationChanged", ReplyAction="http://nordato.com/ent/ws/1/s/data/IClientDataService/HasConfigurationChangedResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/data/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        HasConfigurationChangedResponse HasConfigurationChanged(HasConfigurationChangedRequest request);                
        
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/data/IClientDataService/UseSyncInterval", ReplyAction="http://nordato.com/ent/ws/1/s/data/IClientDataService/UseSyncIntervalResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/data/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        GetSyncIntervalResponse UseSyncInterval(GetSyncIntervalRequest request);

        /// <summary>
        /// Gets attributes for an Active Directory group.
        /// </summary>
        /// <param name="request">Activer Directory Group Attributes.</param>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetActiveDirectoryGroupAttributes", ReplyAction="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetActiveDirectoryGroupAttributesResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/data/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        GetActiveDirectoryGroupAttributesResponse GetActiveDirectoryGroupAttributes(GetActiveDirectoryGroupAttributesRequest request);

        /// <summary>
        /// Gets attributes for an Active Directory user.
        /// </summary>
        /// <param name="request">Activer Directory User Attributes.</param>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetActiveDirectoryUserAttributes", ReplyAction="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetActiveDirectoryUserAttributesResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/data/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        GetActiveDirectoryUserAttributesResponse GetActiveDirectoryUserAttributes(GetActiveDirectoryUserAttributesRequest request);

        /// <summary>
        /// Gets the compatibility result between the client and server.
        /// </summary>
        /// <param name="request">Data's base configuration settings.</param>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetCompatibility", ReplyAction="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetCompatibilityResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/data/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        GetCompatibilityResponse GetCompatibility(GetCompatibilityRequest request);

        /// <summary>
        /// Gets the user setting associated with the specified name.
        /// </summary>
        /// <param name="request">name of the user setting to retrieve</param>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetUserSetting", ReplyAction="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetUserSettingResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/data/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        GetUserSettingResponse GetUserSetting(GetUserSettingRequest request);

        /// <summary>
        /// Creates the user setting associated with the specified name with the specified value.
        /// </summary>
        /// <param name="request">name of user setting as well as the value to set</param>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/data/IClientDataService/SetUserSetting", ReplyAction="http://nordato.com/ent/ws/1/s/data/IClientDataService/SetUserSettingResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/data/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        SetUserSettingResponse SetUserSetting(SetUserSettingRequest request);

        /// <summary>
        /// Deletes the user setting associated with the specified name.
        /// </summary>
        /// <param name="request">name of the user setting to delete</param>
        [OperationContract(Action="http://nordato.com/ent/ws/1/s/data/IClientDataService/RemoveUserSetting", ReplyAction="http://nordato.com/ent/ws/1/s/data/IClientDataService/RemoveUserSettingResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/data/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        DeleteUserSettingResponse RemoveUserSetting(DeleteUserSettingRequest request);

        [OperationContract(Action="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetIcons", ReplyAction="http://nordato.com/ent/ws/1/s/data/IClientDataService/GetIconsResponse")]
        [FaultContract(typeof(ServiceFault), Action="http://nordato.com/ent/ws/1/f/data/FaultAction", Name="ServiceFault", Namespace="http://nordato.com/ent/ws/1/d/c")]
        GetIconsResponse GetIcons(GetIconsRequest request);
    }
}

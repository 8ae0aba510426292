namespace Nordato.Runtime.Data.Async
{
    using System.ServiceModel;
    using System.Threading.Tasks;
    using Nordato.Runtime.DataServices;

    /// <summary>
    /// Task-based twin of IClientDataService on the same namespace, so one endpoint can serve both
    /// contracts.
    /// </summary>
    [ServiceContract(Namespace = "http://nordato.com/ent/ws/1/s/data", Name = "IClientDataService")]
    public interface IClientDataServiceAsync
    {
        #region Nordato.Runtime.DataService

        /// <summary>
        ///     Gets the configuration for any Nordato Product.
        /// </summary>
        /// <param name="request">Get the product configuration for any Nordato Product.</param>
        [OperationContract]
        [FaultContract(typeof (ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetGlobalConfigurationResponse> GetGlobalConfiguration(GetGlobalConfigurationRequest request);

        /// <summary>
        ///     Gets the configuration for the logged in user and the specified Nordato product.
        /// </summary>
        /// <param name="request">Get the configuration for the logged in user and the specified Nordato product.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetLoggedInUserConfigurationByProductResponse> GetLoggedInUserConfigurationByProduct(GetLoggedInUserConfigurationByProductRequest request);

        /// <summary>
        /// Using the product kinds configuration last modified for the given product, this grabs the current configuration last modified and returns whether they are different or not.
        /// </summary>
        /// <param name="request">Based on the product kind, this service determines when the last time configuration changes were made.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<HasConfigurationChangedResponse> HasConfigurationChanged(HasConfigurationChangedRequest request);

        /// <summary>
        /// This operation carries no explicit Action, so WCF derives its action from the contract
        /// namespace, interface name and method name. The sync contract sets an explicit
        /// UseSyncInterval action, so keep the two names aligned or the calls will not match. The
        /// same holds for every other operation here that relies on the default action. Ping and
        /// ClearCaches take the sync contract's core service actions and messages. The fault
        /// types in the core region also come from a different namespace than the data service
        /// faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetSyncIntervalResponse> UseSyncInterval(GetSyncIntervalRequest request);

        /// <summary>
        ///     Gets attributes for an Active Directory group.
        /// </summary>
        /// <param name="request">Activer Directory Group Attributes.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetActiveDirectoryGroupAttributesResponse> GetActiveDirectoryGroupAttributes(GetActiveDirectoryGroupAttributesRequest request);

        /// <summary>
        ///     Gets attributes for an Active Directory user.
        /// </summary>
        /// <param name="request">Activer Directory User Attributes.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetActiveDirectoryUserAttributesResponse> GetActiveDirectoryUserAttributes(GetActiveDirectoryUserAttributesRequest request);

        /// <summary>
        ///     Gets the compatibility result between the client and server.
        /// </summary>
        /// <param name="request">Data's base configuration settings.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetCompatibilityResponse> GetCompatibility(GetCompatibilityRequest request);

        /// <summary>
        /// Gets the user setting associated with the specified name.
        /// </summary>
        /// <param name="request">name of the user setting to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetUserSettingResponse> GetUserSetting(GetUserSettingRequest request);

        /// <summary>
        /// Creates the user setting associated with the specified name with the specified value.
        /// </summary>
        /// <param name="request">name of user setting as well as the value to set</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<SetUserSettingResponse> SetUserSetting(SetUserSettingRequest request);

        /// <summary>
        /// Deletes the user setting associated with the specified name.
        /// </summary>
        /// <param name="request">name of the user setting to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<DeleteUserSettingResponse> RemoveUserSetting(DeleteUserSettingRequest request);

        /// <summary>
        ///     Gets icons.
        /// </summary>
        /// <param name="request">GetIconsRequest with an id and base url to grab images from</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetIconsResponse> GetIcons(GetIconsRequest request);

        #endregion
        #region Nordato.Runtime.CoreService

        /// <summary>
        /// Ping to test if server's core service is available.
        /// </summary>                
        [OperationContract(Action = "http://nordato.com/ent/ws/1/s/c/ICoreService/Ping", ReplyAction = "http://nordato.com/ent/ws/1/s/c/ICoreService/PingResponse")]
        [FaultContract(typeof(Nordato.Runtime.PolicyServices.ServiceFault), Action = "http://nordato.com/ent/ws/1/f/c/FaultAction")]
        Task<PingResponse> Ping(PingRequest request);

        /// <summary>
        /// Clear the caches for this product.
        /// </summary>                
        [OperationContract(Action = "http://nordato.com/ent/ws/1/s/c/ICoreServiceRefresh/ClearCaches", ReplyAction = "http://nordato.com/ent/ws/1/s/c/ICoreServiceRefresh/ClearCachesResponse")]
        [FaultContract(typeof(Nordato.Runtime.PolicyServices.ServiceFault), Action = "http://nordato.com/ent/ws/1/f/c/FaultAction")]
        Task<ClearCachesResponse> ClearCaches(ClearCachesRequest request);

        #endregion
    }
}

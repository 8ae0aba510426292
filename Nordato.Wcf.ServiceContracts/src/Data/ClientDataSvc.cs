/*
 * Declares the client data service twice over one wire contract: a blocking interface and a
 * Task-based one with the same namespace and, through Name, the same contract name. A client can
 * therefore choose blocking or awaitable calls against the same service. Every operation is
 * request-reply and can return a ServiceFault, and both interfaces inherit Ping and ClearCaches
 * from ICoreServiceRefresh. The operations cover global and per-product user configuration, change
 * checks, sync interval, directory group and user attributes, version compatibility, per-user
 * settings and icons.
 */
using Nordato.Wcf.FaultContracts;
using System;
using System.Threading.Tasks;
using System.ServiceModel;

namespace Nordato.Wcf.ServiceContracts.Data
{
    /// <summary>
    /// Because this interface inherits IDisposable, every implementation, such as a client proxy,
    /// must provide Dispose and can be used in a using block. The Task-based interface does not
    /// inherit it.
    /// </summary>
    [ServiceContract(Namespace = "http://nordato.com/ent/ws/1/s/data")]
    public interface IClientDataService : ICoreServiceRefresh, IDisposable
    {
        /// <summary>
        /// Each operation here pairs IsOneWay = false with this FaultContract. The caller waits for
        /// a reply, and a ServiceFault raised by the service reaches the caller as a typed
        /// FaultException&lt;ServiceFault&gt; rather than an untyped fault.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        GetGlobalConfigurationResponse GetGlobalConfiguration(GetGlobalConfigurationRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        GetLoggedInUserConfigurationByProductResponse GetLoggedInUserConfigurationByProduct(GetLoggedInUserConfigurationByProductRequest request);

        /// <summary>
        /// Takes the same request type and returns the same response type as
        /// GetLoggedInUserConfigurationByProduct, so only the operation name tells the two apart.
        /// The Task-based interface has no counterpart, so async clients cannot reach this
        /// operation through it.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        GetLoggedInUserConfigurationByProductResponse GetLoggedInUserConfigurationByProductAndRetrieveAllConfigurations(GetLoggedInUserConfigurationByProductRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        HasConfigurationChangedResponse HasConfigurationChanged(HasConfigurationChangedRequest request);

        /// <summary>
        /// The operation is named UseSyncInterval but takes and returns the GetSyncInterval request
        /// and response types. The wire operation name follows the method name, not the types.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        GetSyncIntervalResponse UseSyncInterval(GetSyncIntervalRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        GetActiveDirectoryGroupAttributesResponse GetActiveDirectoryGroupAttributes(GetActiveDirectoryGroupAttributesRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        GetActiveDirectoryUserAttributesResponse GetActiveDirectoryUserAttributes(GetActiveDirectoryUserAttributesRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        GetCompatibilityResponse GetCompatibility(GetCompatibilityRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        GetUserSettingResponse GetUserSetting(GetUserSettingRequest request);
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        SetUserSettingResponse SetUserSetting(SetUserSettingRequest request);
        /// <summary>
        /// RemoveUserSetting uses the DeleteUserSetting request and response types.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        DeleteUserSettingResponse RemoveUserSetting(DeleteUserSettingRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        GetIconsResponse GetIcons(GetIconsRequest request);
    }
    /// <summary>
    /// Name makes WCF treat this interface as the IClientDataService contract. Its operations
    /// therefore match the blocking ones by name, and each Task return maps to the same
    /// request-reply exchange, completing when the reply or fault arrives.
    /// </summary>
    [ServiceContract(Namespace = "http://nordato.com/ent/ws/1/s/data", Name = "IClientDataService")]
    public interface IClientDataServiceAsync : ICoreServiceRefresh
    {
        /// <summary>
        /// Each method here must keep the name, request type and response type of its blocking
        /// counterpart; otherwise the two interfaces no longer describe the same wire contract.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetGlobalConfigurationResponse> GetGlobalConfiguration(GetGlobalConfigurationRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetLoggedInUserConfigurationByProductResponse> GetLoggedInUserConfigurationByProduct(GetLoggedInUserConfigurationByProductRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<HasConfigurationChangedResponse> HasConfigurationChanged(HasConfigurationChangedRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetSyncIntervalResponse> UseSyncInterval(GetSyncIntervalRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetActiveDirectoryGroupAttributesResponse> GetActiveDirectoryGroupAttributes(GetActiveDirectoryGroupAttributesRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetActiveDirectoryUserAttributesResponse> GetActiveDirectoryUserAttributes(GetActiveDirectoryUserAttributesRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetCompatibilityResponse> GetCompatibility(GetCompatibilityRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetUserSettingResponse> GetUserSetting(GetUserSettingRequest request);
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<SetUserSettingResponse> SetUserSetting(SetUserSettingRequest request);
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<DeleteUserSettingResponse> RemoveUserSetting(DeleteUserSettingRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/data/FaultAction")]
        Task<GetIconsResponse> GetIcons(GetIconsRequest request);
    }
}

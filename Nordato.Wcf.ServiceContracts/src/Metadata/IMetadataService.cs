/*
 * Declares the sessionful metadata contract for value sets, value providers, applying, removing
 * and inspecting RMS protection, and compatibility checks, plus a client-side contract that reuses
 * its wire name for three of those calls. Every operation reports failures as a ServiceFault under
 * one shared fault action.
 */
using System.ServiceModel;
using Nordato.Wcf.FaultContracts;

namespace Nordato.Wcf.ServiceContracts.Metadata
{

    /// <summary>
    /// Inherits the refresh and core contracts, so an implementing service must implement them too;
    /// SessionMode.Required stops the service from opening on a binding that has no sessions.
    /// </summary>
    [ServiceContract(Namespace = "http://nordato.com/ent/ws/1/s/metadata", SessionMode = SessionMode.Required)]
    public interface IMetadataService : ICoreServiceRefresh, ICoreService
    {
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction")]
        MetadataValueSetResponse GetValueSet(MetadataValueSetRequest valueSetRequest);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction")]
        AvailableValueProvidersResponse GetAvailableProviders(AvailableValueProvidersRequest valueProviderRequest);

        /// <summary>
        /// The default action comes from the namespace, the contract name and the operation name
        /// ApplyRms, not from the request or response type names.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction")]
        EncryptFileResponse ApplyRms(ApplyRmsRequest request);

        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction")]
        DecryptFileResponse RemoveRms(RemoveRmsRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction")]
        GetCompatibilityResponse GetCompatibility(GetCompatibilityRequest request);
        
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction")]
        RmsFilePropertiesResponse GetRmsProtectionInfo(RmsFilePropertiesRequest request);
    }

    /// <summary>
    /// Name is set to IMetadataService so that the default actions, built from namespace, contract
    /// name and operation name, match the service for GetValueSet, GetAvailableProviders and
    /// GetCompatibility; a client on this interface cannot reach the other operations or the
    /// inherited ones.
    /// </summary>
    [ServiceContract(Namespace = "http://nordato.com/ent/ws/1/s/metadata", Name = "IMetadataService", SessionMode = SessionMode.Required)]
    public interface IMetadataServiceAsync
    {
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction")]
        MetadataValueSetResponse GetValueSet(MetadataValueSetRequest valueSetRequest);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction")]
        AvailableValueProvidersResponse GetAvailableProviders(AvailableValueProvidersRequest valueProviderRequest);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction")]
        GetCompatibilityResponse GetCompatibility(GetCompatibilityRequest request);

    }
}

using System;
using System.Data;
using System.Net.Security;
using System.Collections.ObjectModel;
using System.ServiceModel;
using Microsoft.Synchronization.Data;
using Nordato.Wcf.FaultContracts;

namespace Nordato.Wcf.ServiceContracts.Management
{

    /// <summary>
    /// Every operation here is signed and encrypted at the message level; bindings that cannot
    /// provide both will fail to host or call this contract.
    /// </summary>
    [ServiceContract(Namespace = "http://contracts.example/ent/ws/1/s/management", ProtectionLevel = ProtectionLevel.EncryptAndSign)]
    public interface IManagementService : ICoreService
    {
        /// <summary>
        /// Pushes a client's change set into the server for the given sync group; faults come back
        /// as ServiceFault on the management fault action.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://contracts.example/ent/ws/1/f/management/FaultAction")]
        SyncContext ApplyChanges(SyncGroupMetadata groupMetadata, DataSet dataSet, SyncSession syncSession);

        /// <summary>
        /// When a consumer, source, or destination calls into Nordato, this api is used to return the necessary
        /// content (using the sync framework) to do an incremental sync
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://contracts.example/ent/ws/1/f/management/FaultAction")]
        SyncContext GetChanges(SyncGroupMetadata groupMetadata, SyncSession syncSession);

        /// <summary>
        /// Returns the sync schema only for the listed tables, within the caller's sync session.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://contracts.example/ent/ws/1/f/management/FaultAction")]
        SyncSchema GetSchema(Collection<string> tableNames, SyncSession syncSession);

        /// <summary>
        /// Supplies the sync framework with server-side info for the current session before changes
        /// are exchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://contracts.example/ent/ws/1/f/management/FaultAction")]
        SyncServerInfo GetServerInfo(SyncSession syncSession);

        /// <summary>
        /// When a consumer, source, or destination calls into Nordato, this api is used to return the serversetupid (using the sync framework) to do an incremental sync
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault), Action = "http://contracts.example/ent/ws/1/f/management/FaultAction")]
        Guid GetServerSetupId();

        /// <summary>
        /// Gets the current synchronization configuration info for all agents which run on the server (mostly Backup Agent)
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://contracts.example/ent/ws/1/f/management/FaultAction")]
        GetSynchronizationInfoResponse GetSynchronizationInfo(GetSynchronizationInfoRequest request);
        
        /// <summary>
        /// Repeated on the metadata and policy contracts with the same request and response types,
        /// so a compatibility change affects all three services.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://contracts.example/ent/ws/1/f/management/FaultAction")]
        GetCompatibilityResponse GetCompatibility(GetCompatibilityRequest request);

    }
}

using System.ServiceModel;
using System.Threading.Tasks;
using Nordato.Runtime.MetadataServices;

namespace Nordato.Runtime.MetadataSystem.Async
{
    /// <summary>
    /// Asynchronous operations of the metadata service.
    /// </summary>
    public interface IMetadataServiceAsync
    {
        /// <summary>
        /// Ping the service.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/c/FaultAction")]
        Task<bool> Ping();

        /// <summary>
        /// Clears all caches.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/c/FaultAction")]
        Task ClearCaches();
    }
}

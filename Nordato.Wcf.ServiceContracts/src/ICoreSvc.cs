/*
 * Declares the base contracts: ICoreService with Ping, which the audit contract inherits, and
 * ICoreServiceRefresh, which adds ClearCaches and is inherited by both client data contracts. It
 * also declares plain interfaces for user and version message fields.
 */
using Nordato.Wcf.FaultContracts;
using System.ServiceModel;

namespace Nordato.Wcf.ServiceContracts
{
    [ServiceContract(Namespace = "http://nordato.com/ent/ws/1/s/c")]
    public interface ICoreService
    {
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/c/FaultAction")]
        bool Ping();
    }
    [ServiceContract(Namespace = "http://nordato.com/ent/ws/1/s/c")]
    public interface ICoreServiceRefresh : ICoreService
    {
        /// <summary>
        /// Although ClearCaches returns void, the call is request-reply, so the caller waits until
        /// the service finishes and can receive a ServiceFault.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/c/FaultAction")]
        void ClearCaches();
    }

    /// <summary>
    /// These interfaces carry no contract attributes, so they add nothing to a message unless the
    /// implementing data contract marks its properties as data members.
    /// </summary>
    public interface ILoggedInUserRequest
    {
        string LoggedInUser { get; set; }
    }

    public interface IGetCompatibilityRequest
    {
        string ClientVersion { get; set; }
    }

    public interface IGetCompatibilityResponse
    {
        string ServerVersion { get; set; }
        bool IsClientCompatible { get; set; }
        bool IsClientLatestVersion { get; set; }
    }
}

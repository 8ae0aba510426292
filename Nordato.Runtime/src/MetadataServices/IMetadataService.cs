using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.ServiceModel;
using Unity;
using Nordato.Common;

namespace Nordato.Runtime.MetadataServices 
{
    /// <summary>
    /// Plug-in Result Code enumeration containing all supported 
    /// values for plug-in operations result codes.
    /// </summary>
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", Name = "PluginResultCode")]
    public enum PluginResultCode
    {
        /// <summary>Success of the query</summary>
        [EnumMember]
        Success = 0,
        /// <summary> ResultCode when query is negative due to invalid license</summary>
        [EnumMember]
        LicenseError,
        /// <summary> ResultCode for any exception during runtime of the plugin</summary>
        [EnumMember]
        PluginError,
        /// <summary> ResultCode for a warning about a signed trusted label</summary>
        [EnumMember]
        SignedTrustedLabelWarning,
        /// <summary> ResultCode when query is negative due to an invalid signed trusted label</summary>
        [EnumMember]
        SignedTrustedLabelError,
    }

    /// <summary>
    /// Rights Management Protection Info Result Codes.
    /// </summary>
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", Name = "RmsFilePropertiesResultCode")]
    public enum RmsFilePropertiesResultCode
    {
        /// <summary>Success of the query</summary>
        [EnumMember]
        Success = 0,
        /// <summary> ResultCode when query is negative due to license</summary>
        [EnumMember]
        LicenseError,
        /// <summary> ResultCode when query is negative due to configuration</summary>
        [EnumMember]
        ConfigurationError,
        /// <summary> ResultCode when query is negative due to the request</summary>
        [EnumMember]
        RequestError,
        /// <summary> ResultCode when query is negative due to a policy violation</summary>
        [EnumMember]
        PolicyViolation,
        /// <summary> ResultCode for any exception during runtime of the plugin</summary>
        [EnumMember]
        PluginError,
    }

    /// <summary>
    /// The Metadata Service Contract.
    /// </summary>
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "http://nordato.com/ent/ws/1/s/metadata",
                     ConfigurationName = "MetadataServices.IMetadataService",
                     SessionMode = SessionMode.Required)]
    public interface IMetadataService
    {
        /// <summary>
        /// Ping the core service for version information.
        /// </summary>
        /// <param name="request">Ping request includes a boolean to report binary size.</param>
        /// <returns>Response contains the version information plus the core service binary files size if requested.</returns>
        [OperationContract(
            Action = "http://nordato.com/ent/ws/1/s/c/ICoreService/Ping",
            ReplyAction = "http://nordato.com/ent/ws/1/s/c/ICoreService/PingResponse"
        )]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/c/FaultAction", Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
        PingResponse Ping(PingRequest request);
        
        /// <summary>
        /// This message contract forces the core service to clear all server-side internal caches.
        /// </summary>
        /// <param name="request">Request for Clear Cache Operation.</param>
        /// <returns>Response for Clear Cache Operation.</returns>
        [OperationContract(
            Action = "http://nordato.com/ent/ws/1/s/c/ICoreServiceRefresh/ClearCaches",
            ReplyAction = "http://nordato.com/ent/ws/1/s/c/ICoreServiceRefresh/ClearCachesResponse"
        )]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/c/FaultAction", Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
        ClearCachesResponse ClearCaches(ClearCachesRequest request);

        /// <summary>
        /// Retrieve all available values for a list.
        /// </summary>
        /// <param name="valueSetRequest">The request to get a value set.</param>
        /// <returns>The response object that contains the value set.</returns>
        [OperationContract(
            Action = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/GetValueSet",
            ReplyAction = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/GetValueSetResponse")]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction", Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
        MetadataValueSetResponse GetValueSet(MetadataValueSetRequest valueSetRequest);

        /// <summary>
        /// Get the list of available value providers.
        /// </summary>
        /// <param name="valueProviderRequest">The request for the available value providers.</param>
        /// <returns>The response with the list of available value providers.</returns>
        [OperationContract(
            Action = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/GetAvailableProviders",
            ReplyAction = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/GetAvailableProvidersResponse")]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction", Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
        AvailableValueProvidersResponse GetAvailableProviders(AvailableValueProvidersRequest valueProviderRequest);
        
        /// <summary>
        /// Read a metadata from an origin, provided through a request structure.
        /// </summary>
        /// <param name="request">The request structure.</param>
        /// <returns>The response containing metadata.</returns>
        [OperationContract(
            Action = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/ReadMetadata",
            ReplyAction = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/ReadMetadataResponse")]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction", Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
        ReadMetadataResponse ReadMetadata(ReadMetadataRequest request);


        /// <summary>
        /// A method allowing callers to perform an asynchronous metadata read.
        /// </summary>
        /// <param name="request">The request structure.</param>
        /// <returns>The response containing metadata.</returns>
        [OperationContract(
            Action = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/ReadMetadataAsync",
            ReplyAction = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/ReadMetadataAsyncResponse")]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction", Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
        ReadMetadataResponse ReadMetadataAsync(ReadMetadataRequest request);

        /// <summary>
        /// Write metadata to a specified target, using a request object that provides all the data required
        /// to perform the operation.
        /// </summary>
        /// <param name="request">The request structure.</param>
        /// <returns>The response containing result of metadata write.</returns>
        [OperationContract(
            Action = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/WriteMetadata",
            ReplyAction = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/WriteMetadataResponse")]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction", Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
        WriteMetadataResponse WriteMetadata(WriteMetadataRequest request);

        /// <summary>
        /// A method allowing callers to perform an asynchronous metadata write.
        /// </summary>
        /// <param name="request">The request structure.</param>
        /// <returns>The response containing result of metadata write.</returns>
        [OperationContract(
            Action = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/WriteMetadataAsync",
            ReplyAction = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/WriteMetadataAsyncResponse")]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction", Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
        WriteMetadataResponse WriteMetadataAsync(WriteMetadataRequest request);

        /// <summary>
        /// Wrapper for Init Policy Request.
        /// </summary>
        /// <param name="request">Wrapper request for Init Policy Request.</param>
        /// <returns>Response of the Init policy request.</returns>
        [OperationContract(
            Action = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/InitPolicyRequest",
            ReplyAction = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/InitPolicyRequestResponse")]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction", Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
        MetadataInitResponse InitPolicyRequest(MetadataInitRequest request);

        /// <summary>
        /// Wrapper request for invoking the rights management protection plugin
        /// </summary>
        /// <param name="request">Wrapper request for invoking the rights management protection plugin</param>
        /// <returns>A response of the plugin being used</returns>
        [OperationContract(
            Action = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/ApplyRms",
            ReplyAction = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/ApplyRmsResponse")]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction", Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
        EncryptFileResponse ApplyRms(ApplyRmsRequest request);

        /// <summary>
        /// Wrapper request for invoking the rights management de-protection plugin
        /// </summary>
        /// <param name="request">Wrapper request for invoking the rights management de-protection plugin</param>
        /// <returns>A response of the plugin being used</returns>
        [OperationContract(
            Action = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/RemoveRms",
            ReplyAction = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/RemoveRmsResponse")]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction", Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
        DecryptFileResponse RemoveRms(RemoveRmsRequest request);
                
        /// <summary>
        /// Wrapper for Get Compatibility (only supported metadata writers) Request.
        /// </summary>
        /// <param name="request">Wrapper request for Get Compatibility Request.</param>
        /// <returns>Response of the Get Compatibility Request.</returns>
        [OperationContract(
            Action = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/GetCompatibility",
            ReplyAction = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/GetCompatibilityResponse")]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction", Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
        GetCompatibilityResponse GetCompatibility(GetCompatibilityRequest request);

        /// <summary>
        /// Wrapper request for invoking the rights management Get File RMS Info
        /// </summary>
        /// <param name="request">Wrapper request for invoking the rights management Get File RMS Info</param>
        /// <returns>The RMS info for the file</returns>
        [OperationContract(
            Action = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/GetRmsProtectionInfo",
            ReplyAction = "http://nordato.com/ent/ws/1/s/metadata/IMetadataService/GetRmsProtectionInfoResponse")]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.com/ent/ws/1/f/metadata/FaultAction", Name = "ServiceFault", Namespace = "http://nordato.com/ent/ws/1/d/c")]
        RmsFilePropertiesResponse GetRmsProtectionInfo(RmsFilePropertiesRequest request);
    }
}

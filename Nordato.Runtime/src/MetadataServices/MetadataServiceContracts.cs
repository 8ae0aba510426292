namespace Nordato.Runtime.MetadataServices
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
    using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;

    // Client copies of the metadata service's request and response contracts that
    // IMetadataService names, in the Version 1 namespaces of the server contracts. The read and
    // write results follow the metadata SDK's types of the same names.

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "BaseResponse", Namespace = "http://nordato.com/ent/ws/1/d/c")]
    public class BaseResponse : IExtensibleDataObject
    {
        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public Guid RequestId { get; set; }

        [DataMember]
        public DateTime ResponseReceivedAt { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class MetadataValueSetRequest : BaseRequest
    {
        [DataMember]
        public Dictionary<string, string> ParameterValues { get; set; }

        [DataMember]
        public Guid ProviderId { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class MetadataValueSetResponse : BaseResponse
    {
        [DataMember]
        public ProviderValueSet ValueSet { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class AvailableValueProvidersResponse : BaseResponse
    {
        [DataMember]
        public Collection<ValueSetProviderTemplate> ValueProviders { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class MetadataInitResponse : BaseResponse
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class EncryptFileResponse : BaseResponse
    {
        [DataMember]
        public string EncryptedFilePath { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public EncryptionResultCode ResultCode { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class DecryptFileResponse : BaseResponse
    {
        [DataMember]
        public string DecryptedFilePath { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public DecryptionResultCode ResultCode { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class RemoveRmsRequest : DecryptFileRequest
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class RmsFilePropertiesRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public string FilePath { get; set; }

        [DataMember(IsRequired = true)]
        public bool GetTemplateName { get; set; }
    }

    /// <summary>
    /// The result code is read with the decryption codes, whose names match the RMS file property
    /// codes on the wire.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class RmsFilePropertiesResponse : BaseResponse
    {
        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public bool HasRmsProtection { get; set; }

        [DataMember]
        public DecryptionResultCode ResultCode { get; set; }

        [DataMember]
        public string RmsTemplateName { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "BaseGetCompatibilityRequest", Namespace = "http://nordato.com/ent/ws/1/d/c")]
    public class BaseGetCompatibilityRequest : BaseRequest
    {
        [DataMember]
        public string ClientVersion { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class GetCompatibilityRequest : BaseGetCompatibilityRequest
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "BaseGetCompatibilityResponse", Namespace = "http://nordato.com/ent/ws/1/d/c")]
    public class BaseGetCompatibilityResponse : IExtensibleDataObject
    {
        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public bool IsClientCompatible { get; set; }

        [DataMember]
        public bool IsClientLatestVersion { get; set; }

        [DataMember]
        public string ServerVersion { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class GetCompatibilityResponse : BaseGetCompatibilityResponse
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class ReadMetadataOptions
    {
        public ReadMetadataOptions()
        {
            this.RecurseDirectory = false;
            this.ReturnCombinedMetadata = true;
            this.VerbosePluginMetadata = false;
        }

        [DataMember]
        public bool RecurseDirectory { get; set; }

        [DataMember]
        public bool ReturnCombinedMetadata { get; set; }

        [DataMember]
        public bool ReturnCommonMetadata { get; set; }

        [DataMember]
        public bool VerbosePluginMetadata { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class WriteMetadataOptions
    {
        public WriteMetadataOptions()
        {
            this.RecurseDirectory = false;
            this.CombineMode = MetadataCombineMode.Overwrite;
            this.SpecificPlugins = new Collection<Guid>();
        }

        [DataContract(Name = "WriteMetadataOptions.MetadataCombineMode", Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
        public enum MetadataCombineMode
        {
            [EnumMember]
            Overwrite,
            [EnumMember]
            Combine
        }

        [DataMember]
        public MetadataCombineMode CombineMode { get; set; }

        [DataMember]
        public bool RecurseDirectory { get; set; }

        [DataMember]
        public Collection<Guid> SpecificPlugins { get; set; }

        [DataMember]
        public bool Verbose { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class ResponseStatus
    {
        [DataContract(Name = "ResponseStatus.StatusCode", Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
        public enum StatusCode
        {
            [EnumMember]
            Success,
            [EnumMember]
            LicenseError,
            [EnumMember]
            ConfigurationError,
            [EnumMember]
            RequestError,
            [EnumMember]
            PolicyViolation,
            [EnumMember]
            PluginError,
            [EnumMember]
            SuccessWithErrors,
            [EnumMember]
            SchemaValidationError
        }

        [DataMember]
        public long ElapsedMs { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public StatusCode Status { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    [KnownType(typeof(ReadMetadataPluginResultItem))]
    [KnownType(typeof(WriteMetadataPluginResultItem))]
    public class PluginInformation
    {
        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public Guid PluginId { get; set; }

        [DataMember]
        public string PluginName { get; set; }

        [DataMember]
        public PluginResultCode Result { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class ReadMetadataPluginResultItem : PluginInformation
    {
        [DataMember]
        public Collection<SerializableMetadata> MetadataSets { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class WriteMetadataPluginResultItem : PluginInformation
    {
        [DataContract(Name = "WriteMetadataPluginResultItem.ExistingMetadata", Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
        public enum ExistingMetadata
        {
            [EnumMember]
            Yes,
            [EnumMember]
            No,
            [EnumMember]
            Indeterminate
        }

        [DataMember]
        public ExistingMetadata PreviousMetadata { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class ReadMetadataResultItem
    {
        [DataContract(Name = "ReadMetadataResultItem.StatusCode", Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
        public enum StatusCode
        {
            [EnumMember]
            Success,
            [EnumMember]
            ConfigurationError,
            [EnumMember]
            RequestError,
            [EnumMember]
            FileError,
            [EnumMember]
            PluginError,
            [EnumMember]
            PolicyViolation,
            [EnumMember]
            NoMetadata,
            [EnumMember]
            SuccessWithErrors
        }

        [DataMember]
        public SerializableMetadata CombinedMetadata { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public Collection<ReadMetadataPluginResultItem> MetadataList { get; set; }

        [DataMember]
        public StatusCode Status { get; set; }

        [DataMember]
        public Uri Target { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class WriteMetadataResultItem
    {
        [DataContract(Name = "WriteMetadataResultItem.StatusCode", Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
        public enum StatusCode
        {
            [EnumMember]
            Success,
            [EnumMember]
            ConfigurationError,
            [EnumMember]
            RequestError,
            [EnumMember]
            FileError,
            [EnumMember]
            PluginError,
            [EnumMember]
            PolicyViolation,
            [EnumMember]
            SchemaValidationError
        }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public Collection<WriteMetadataPluginResultItem> PluginDetailedResults { get; set; }

        [DataMember]
        public StatusCode Status { get; set; }

        [DataMember]
        public Uri Target { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class ReadMetadataResponse : BaseResponse
    {
        [DataMember]
        public SerializableMetadata CommonMetadata { get; set; }

        [DataMember]
        public Collection<Guid> ConflictingFieldIds { get; set; }

        [DataMember]
        public Collection<ReadMetadataResultItem> Results { get; set; }

        [DataMember]
        public ResponseStatus Status { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class WriteMetadataResponse : BaseResponse
    {
        [DataMember]
        public Collection<WriteMetadataResultItem> Results { get; set; }

        [DataMember]
        public ResponseStatus Status { get; set; }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "Ping", WrapperNamespace = "http://nordato.com/ent/ws/1/s/c", IsWrapped = true)]
    public class PingRequest
    {
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "PingResponse", WrapperNamespace = "http://nordato.com/ent/ws/1/s/c", IsWrapped = true)]
    public class PingResponse
    {
        [MessageBodyMember(Namespace = "http://nordato.com/ent/ws/1/s/c", Order = 0)]
        public bool PingResult;
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "ClearCaches", WrapperNamespace = "http://nordato.com/ent/ws/1/s/c", IsWrapped = true)]
    public class ClearCachesRequest
    {
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "ClearCachesResponse", WrapperNamespace = "http://nordato.com/ent/ws/1/s/c", IsWrapped = true)]
    public class ClearCachesResponse
    {
    }
}

using System;
using System.Runtime.Serialization;
using System.Security.Claims;
using props = Nordato.Domain.Types.MetadataSystem.Serialization.Data.SerializableMetadataPropertyCollection;
using vals = Nordato.Domain.Types.MetadataSystem.Serialization.Data.SerializableMetadataValueCollection;

namespace Nordato.Runtime.MetadataServices
{
    /// <remarks/>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DataContract(Name="BaseRequest", Namespace="http://nordato.com/ent/ws/1/d/c")]
    [KnownType(typeof(AvailableValueProvidersRequest))]
    [KnownType(typeof(ReadMetadataRequest))]
    [KnownType(typeof(WriteMetadataRequest))]
    [KnownType(typeof(MetadataInitRequest))]
    [KnownType(typeof(EncryptFileRequest))]
    [KnownType(typeof(ApplyRmsRequest))]
    [KnownType(typeof(DecryptFileRequest))]
    [KnownType(typeof(RemoveRmsRequest))]
    [KnownType(typeof(RmsFilePropertiesRequest))]
    [KnownType(typeof(BaseGetCompatibilityRequest))]
    [KnownType(typeof(GetCompatibilityRequest))]
[KnownType(typeof(MetadataValueSetRequest))]
[KnownType(typeof(MetadataValueSetResponse))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.ValueSetProvider.ProviderValueSet))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Schemas.ItemType))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Schemas.StringFieldType))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Schemas.FieldItemType))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Schemas.TextFieldType))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Schemas.DateFieldType))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Schemas.DateTimeFieldType))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Schemas.TimeFieldType))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Schemas.DateTimeOffsetType))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Schemas.NumberFieldType))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Schemas.FieldGroupType))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Schemas.BooleanFieldType))]
[KnownType(typeof(System.Collections.ObjectModel.Collection<Nordato.Domain.Types.MetadataSystem.ValueSetProvider.ProviderValue>))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.ValueSetProvider.ProviderValue))]
[KnownType(typeof(AvailableValueProvidersResponse))]
[KnownType(typeof(System.Collections.ObjectModel.Collection<Nordato.Domain.Types.MetadataSystem.ValueSetProvider.ValueSetProviderTemplate>))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.ValueSetProvider.ValueSetProviderTemplate))]
[KnownType(typeof(System.Collections.ObjectModel.Collection<Nordato.Domain.Types.MetadataSystem.ValueSetProvider.ParameterTemplate>))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.ValueSetProvider.ParameterTemplate))]
[KnownType(typeof(ReadMetadataOptions))]
[KnownType(typeof(ReadMetadataResponse))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Serialization.Data.SerializableMetadata))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Serialization.Data.SerializableMetadataBase))]
[KnownType(typeof(props))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Serialization.Data.SerializableMetadataProperty))]
[KnownType(typeof(vals))]
[KnownType(typeof(Nordato.Domain.Types.MetadataSystem.Serialization.Data.SerializableMetadataValue))]
[KnownType(typeof(System.Collections.ObjectModel.Collection<ReadMetadataResultItem>))]
[KnownType(typeof(ReadMetadataResultItem))]
[KnownType(typeof(System.Collections.ObjectModel.Collection<ReadMetadataPluginResultItem>))]
[KnownType(typeof(ReadMetadataPluginResultItem))]
[KnownType(typeof(PluginInformation))]
[KnownType(typeof(PluginResultCode))]
[KnownType(typeof(System.Collections.ObjectModel.Collection<Nordato.Domain.Types.MetadataSystem.Serialization.Data.SerializableMetadata>))]
[KnownType(typeof(ReadMetadataResultItem.StatusCode))]
[KnownType(typeof(ResponseStatus))]
[KnownType(typeof(ResponseStatus.StatusCode))]
[KnownType(typeof(WriteMetadataOptions))]
[KnownType(typeof(WriteMetadataOptions.MetadataCombineMode))]
[KnownType(typeof(WriteMetadataResponse))]
[KnownType(typeof(System.Collections.ObjectModel.Collection<WriteMetadataResultItem>))]
[KnownType(typeof(WriteMetadataResultItem))]
[KnownType(typeof(System.Collections.ObjectModel.Collection<WriteMetadataPluginResultItem>))]
[KnownType(typeof(WriteMetadataPluginResultItem))]
[KnownType(typeof(WriteMetadataPluginResultItem.ExistingMetadata))]
[KnownType(typeof(WriteMetadataResultItem.StatusCode))]
[KnownType(typeof(MetadataInitResponse))]
[KnownType(typeof(EncryptFileResponse))]
[KnownType(typeof(EncryptionResultCode))]
[KnownType(typeof(DecryptFileResponse))]
[KnownType(typeof(DecryptionResultCode))]
[KnownType(typeof(GetCompatibilityResponse))]
[KnownType(typeof(RmsFilePropertiesResponse))]
[KnownType(typeof(RmsFilePropertiesResultCode))]
[KnownType(typeof(System.Collections.Generic.Dictionary<string, string>))]
[KnownType(typeof(System.Collections.ObjectModel.Collection<System.Uri>))]
[KnownType(typeof(System.Collections.ObjectModel.Collection<System.Guid>))]
[KnownType(typeof(ServiceFault))]
[KnownType(typeof(BaseResponse))]
[KnownType(typeof(BaseGetCompatibilityResponse))]
    public class BaseRequest : object, IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [OptionalField()]
        private string CorrelationIdField;
        
        [OptionalField()]
        private string LanguageCodeField;
        /// <summary>A unique identifier to preserve the distributed context of a transaction.</summary>
        [OptionalField()]
        private System.Guid RequestIdField;

        [OptionalField()]
        private System.DateTime RequestReceivedAtField;

        [OptionalField()]
        private string ServiceUserField;

        [OptionalField()]
        private ClaimsIdentity UserClaimsField;

        public BaseRequest()
		{
			this.RequestId = Guid.NewGuid();
		}

        [System.ComponentModel.Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [DataMember()]
        public string CorrelationId
        {
            get
            {
                return this.CorrelationIdField;
            }
            set
            {
                if ((object.ReferenceEquals(this.CorrelationIdField, value) != true))
                {
                    this.CorrelationIdField = value;
                    this.RaisePropertyChanged("CorrelationId");
                }
            }
        }
        
        /// <remarks/>
        [DataMember()]
        public string LanguageCode
        {
            get
            {
                return this.LanguageCodeField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LanguageCodeField, value) != true))
                {
                    this.LanguageCodeField = value;
                    this.RaisePropertyChanged("LanguageCode");
                }
            }
        }

        /// <summary>Gets or sets a unique identifier to preserve the distributed context of a transaction.</summary>
        [DataMember]
        public System.Guid RequestId
        {
            get
            {
                return this.RequestIdField;
            }
            set
            {
                if ((this.RequestIdField.Equals(value) != true))
                {
                    this.RequestIdField = value;
                    this.RaisePropertyChanged("RequestId");
                }
            }
        }

        /// <summary>Gets or sets the time the request was received.</summary>
        [DataMember]
        public System.DateTime RequestReceivedAt
        {
            get
            {
                return this.RequestReceivedAtField;
            }
            set
            {
                if ((this.RequestReceivedAtField.Equals(value) != true))
                {
                    this.RequestReceivedAtField = value;
                    this.RaisePropertyChanged("RequestReceivedAt");
                }
            }
        }

        /// <summary>Gets or sets the service user.</summary>
        [DataMember]
        public string ServiceUser
        {
            get
            {
                return this.ServiceUserField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ServiceUserField, value) != true))
                {
                    this.ServiceUserField = value;
                    this.RaisePropertyChanged("ServiceUser");
                }
            }
        }

        /// <summary>Gets or sets the claims of the user.</summary>
        [DataMember]
        public ClaimsIdentity UserClaims
        {
            get
            {
                return this.UserClaimsField;
            }
            set
            {
                if ((object.ReferenceEquals(this.UserClaimsField, value) != true))
                {
                    this.UserClaimsField = value;
                    this.RaisePropertyChanged("UserClaims");
                }
            }
        }
        
        /// <summary>Occurs when a property value changes.</summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises the property changed.</summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

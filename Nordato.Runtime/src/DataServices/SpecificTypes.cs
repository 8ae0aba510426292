namespace Nordato.Runtime.DataServices
{
    using Domain.Types;
    using Domain.Types.Api.ProductFeatures;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetIconsRequest : BaseGetRequest
    {
        [OptionalField]
        private Guid IconIdField;

        [DataMember]
        public Guid IconId
        {
            get
            {
                return IconIdField;
            }

            set
            {
                if (IconIdField.Equals(value) == false)
                {
                    IconIdField = value;
                    RaisePropertyChanged("IconId");
                }
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetGlobalConfigurationRequest : BaseGetRequest
    {
        private ConfigurationVersion ConfigurationVersionField;

        private NordatoProduct ProductField;

        [DataMember(IsRequired = true)]
        public ConfigurationVersion ConfigurationVersion
        {
            get
            {
                return ConfigurationVersionField;
            }

            set
            {
                if (ConfigurationVersionField.Equals(value) == false)
                {
                    ConfigurationVersionField = value;
                    RaisePropertyChanged("ConfigurationVersion");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public NordatoProduct Product
        {
            get
            {
                return ProductField;
            }

            set
            {
                if (ProductField.Equals(value) == false)
                {
                    ProductField = value;
                    RaisePropertyChanged("Product");
                }
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [KnownType(typeof(EcaConfiguration))]
    [KnownType(typeof(AuditLogClientConfiguration))]
    [KnownType(typeof(AuditLogServerConfiguration))]
    [KnownType(typeof(BulkConfiguration))]
    [KnownType(typeof(MasterFeatureConfiguration))]
    [KnownType(typeof(SystemConfiguration))]
    [KnownType(typeof(TcdConfiguration))]
    [KnownType(typeof(TcmConfiguration))]
    [KnownType(typeof(TcoConfiguration))]
    [KnownType(typeof(TcoConfigurationBase))]
    [KnownType(typeof(TcoExcelConfiguration))]
    [KnownType(typeof(TcoPowerPointConfiguration))]
    [KnownType(typeof(TcoWordConfiguration))]
    [KnownType(typeof(TmcConfiguration))]
    [KnownType(typeof(TmiConfiguration))]
    [KnownType(typeof(TmsConfiguration))]
    public class GetGlobalConfigurationResponse : BaseGetResponse
    {
        [OptionalField]
        private ProductConfiguration ConfigurationField;

        [OptionalField]
        private string ProductNameField;

        [DataMember]
        public ProductConfiguration Configuration
        {
            get
            {
                return ConfigurationField;
            }

            set
            {
                if (ReferenceEquals(ConfigurationField, value) == false)
                {
                    ConfigurationField = value;
                    RaisePropertyChanged("Configuration");
                }
            }
        }

        [DataMember]
        public string ProductName
        {
            get
            {
                return ProductNameField;
            }

            set
            {
                if (ReferenceEquals(ProductNameField, value) == false)
                {
                    ProductNameField = value;
                    RaisePropertyChanged("ProductName");
                }
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [KnownType(typeof(GetLoggedInUserConfigurationByProductResponse))]
    [KnownType(typeof(HasConfigurationChangedResponse))]
    [KnownType(typeof(GetActiveDirectoryGroupAttributesResponse))]
    [KnownType(typeof(GetActiveDirectoryUserAttributesResponse))]
    [KnownType(typeof(GetUserSettingResponse))]
    [KnownType(typeof(SetUserSettingResponse))]
    [KnownType(typeof(DeleteUserSettingResponse))]
    [KnownType(typeof(GetGlobalConfigurationResponse))]
    public class BaseGetResponse : BaseResponse
    {
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [KnownType(typeof(EcaConfiguration))]
    [KnownType(typeof(AuditLogClientConfiguration))]
    [KnownType(typeof(AuditLogServerConfiguration))]
    [KnownType(typeof(BulkConfiguration))]
    [KnownType(typeof(MasterFeatureConfiguration))]
    [KnownType(typeof(SystemConfiguration))]
    [KnownType(typeof(TcdConfiguration))]
    [KnownType(typeof(TcmConfiguration))]
    [KnownType(typeof(TcoConfiguration))]
    [KnownType(typeof(TcoConfigurationBase))]
    [KnownType(typeof(TcoExcelConfiguration))]
    [KnownType(typeof(TcoPowerPointConfiguration))]
    [KnownType(typeof(TcoWordConfiguration))]
    [KnownType(typeof(TmcConfiguration))]
    [KnownType(typeof(TmiConfiguration))]
    [KnownType(typeof(TmsConfiguration))]
    public class GetLoggedInUserConfigurationByProductResponse : BaseGetResponse
    {
        [OptionalField]
        private Guid ConfigContainerIdField;

        [OptionalField]
        private DateTime ConfigContainerLastModifiedField;

        [OptionalField]
        private string ConfigContainerNameField;

        [OptionalField]
        private ProductConfiguration ConfigurationField;

        [OptionalField]
        private int ErrorCodeField;

        [OptionalField]
        private Domain.Types.Licensing.LicenseSummary LicenseSummaryField;

        [DataMember]
        public Guid ConfigContainerId
        {
            get
            {
                return ConfigContainerIdField;
            }

            set
            {
                if (ConfigContainerIdField.Equals(value) == false)
                {
                    ConfigContainerIdField = value;
                    RaisePropertyChanged("ConfigContainerId");
                }
            }
        }

        [DataMember]
        public DateTime ConfigContainerLastModified
        {
            get
            {
                return ConfigContainerLastModifiedField;
            }

            set
            {
                if (ConfigContainerLastModifiedField.Equals(value) == false)
                {
                    ConfigContainerLastModifiedField = value;
                    RaisePropertyChanged("ConfigContainerLastModified");
                }
            }
        }

        [DataMember]
        public string ConfigContainerName
        {
            get
            {
                return ConfigContainerNameField;
            }

            set
            {
                if (ReferenceEquals(ConfigContainerNameField, value) == false)
                {
                    ConfigContainerNameField = value;
                    RaisePropertyChanged("ConfigContainerName");
                }
            }
        }

        [DataMember]
        public ProductConfiguration Configuration
        {
            get
            {
                return ConfigurationField;
            }

            set
            {
                if (ReferenceEquals(ConfigurationField, value) == false)
                {
                    ConfigurationField = value;
                    RaisePropertyChanged("Configuration");
                }
            }
        }

        [DataMember]
        public int ErrorCode
        {
            get
            {
                return ErrorCodeField;
            }

            set
            {
                if (ErrorCodeField.Equals(value) == false)
                {
                    ErrorCodeField = value;
                    RaisePropertyChanged("ErrorCode");
                }
            }
        }

        [DataMember]
        public Domain.Types.Licensing.LicenseSummary LicenseSummary
        {
            get
            {
                return LicenseSummaryField;
            }

            set
            {
                if (ReferenceEquals(LicenseSummaryField, value) == false)
                {
                    LicenseSummaryField = value;
                    RaisePropertyChanged("LicenseSummary");
                }
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class HasConfigurationChangedResponse : BaseGetResponse
    {
        [OptionalField]
        private bool HasConfigurationChangedField;

        [DataMember]
        public bool HasConfigurationChanged
        {
            get
            {
                return HasConfigurationChangedField;
            }

            set
            {
                if (HasConfigurationChangedField.Equals(value) == false)
                {
                    HasConfigurationChangedField = value;
                    RaisePropertyChanged("HasConfigurationChanged");
                }
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetSyncIntervalResponse : BaseResponse
    {
        [OptionalField]
        private int SyncIntervalField;

        [DataMember]
        public int SyncInterval
        {
            get
            {
                return SyncIntervalField;
            }

            set
            {
                if (SyncIntervalField.Equals(value) == false)
                {
                    SyncIntervalField = value;
                    RaisePropertyChanged("SyncInterval");
                }
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetUserSettingRequest : BaseGetRequest
    {
        [OptionalField]
        private string SettingNameField;

        private string UserNameField;

        [DataMember]
        public string SettingName
        {
            get
            {
                return SettingNameField;
            }

            set
            {
                if (ReferenceEquals(SettingNameField, value) == false)
                {
                    SettingNameField = value;
                    RaisePropertyChanged("SettingName");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public string UserName
        {
            get
            {
                return UserNameField;
            }

            set
            {
                if (ReferenceEquals(UserNameField, value) == false)
                {
                    UserNameField = value;
                    RaisePropertyChanged("UserName");
                }
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetUserSettingResponse : BaseGetResponse
    {
        [OptionalField]
        private Dictionary<string, string> SettingValuesField;

        [DataMember]
        public Dictionary<string, string> SettingValues
        {
            get
            {
                return SettingValuesField;
            }

            set
            {
                if (SettingValuesField != value)
                {
                    SettingValuesField = value;
                    RaisePropertyChanged("SettingValues");
                }
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetUserSettingRequest : BaseGetRequest
    {
        private string SettingNameField;

        private string SettingValueField;

        private string UserNameField;

        [DataMember(IsRequired = true)]
        public string SettingName
        {
            get
            {
                return SettingNameField;
            }

            set
            {
                if (ReferenceEquals(SettingNameField, value) == false)
                {
                    SettingNameField = value;
                    RaisePropertyChanged("SettingName");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public string SettingValue
        {
            get
            {
                return SettingValueField;
            }

            set
            {
                if (ReferenceEquals(SettingValueField, value) == false)
                {
                    SettingValueField = value;
                    RaisePropertyChanged("SettingValue");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public string UserName
        {
            get
            {
                return UserNameField;
            }

            set
            {
                if (ReferenceEquals(UserNameField, value) == false)
                {
                    UserNameField = value;
                    RaisePropertyChanged("UserName");
                }
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class DeleteUserSettingRequest : BaseGetRequest
    {
        [OptionalField]
        private string SettingNameField;

        private string UserNameField;

        [DataMember]
        public string SettingName
        {
            get
            {
                return SettingNameField;
            }

            set
            {
                if (ReferenceEquals(SettingNameField, value) == false)
                {
                    SettingNameField = value;
                    RaisePropertyChanged("SettingName");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public string UserName
        {
            get
            {
                return UserNameField;
            }

            set
            {
                if (ReferenceEquals(UserNameField, value) == false)
                {
                    UserNameField = value;
                    RaisePropertyChanged("UserName");
                }
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetIconsResponse : INotifyPropertyChanged, IExtensibleDataObject
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [OptionalField]
        private List<Nordato.Domain.Types.Api.Icon> IconsField;

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataField;
            }

            set
            {
                extensionDataField = value;
            }
        }

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        [DataMember]
        public List<Nordato.Domain.Types.Api.Icon> Icons
        {
            get
            {
                return IconsField;
            }

            set
            {
                if (IconsField != value)
                {
                    IconsField = value;
                    RaisePropertyChanged("Icons");
                }
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/c")]
    [KnownType(typeof(GetSyncIntervalResponse))]
    [KnownType(typeof(BaseGetResponse))]
    [KnownType(typeof(GetLoggedInUserConfigurationByProductResponse))]
    [KnownType(typeof(HasConfigurationChangedResponse))]
    [KnownType(typeof(GetActiveDirectoryGroupAttributesResponse))]
    [KnownType(typeof(GetActiveDirectoryUserAttributesResponse))]
    [KnownType(typeof(GetUserSettingResponse))]
    [KnownType(typeof(SetUserSettingResponse))]
    [KnownType(typeof(DeleteUserSettingResponse))]
    [KnownType(typeof(GetGlobalConfigurationResponse))]
    public class BaseResponse : INotifyPropertyChanged, IExtensibleDataObject
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [OptionalField]
        private Guid RequestIdField;

        [OptionalField]
        private DateTime ResponseReceivedAtField;

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataField;
            }

            set
            {
                extensionDataField = value;
            }
        }

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        [DataMember]
        public Guid RequestId
        {
            get
            {
                return RequestIdField;
            }

            set
            {
                if (RequestIdField.Equals(value) == false)
                {
                    RequestIdField = value;
                    RaisePropertyChanged("RequestId");
                }
            }
        }

        [DataMember]
        public DateTime ResponseReceivedAt
        {
            get
            {
                return ResponseReceivedAtField;
            }

            set
            {
                if (ResponseReceivedAtField.Equals(value) == false)
                {
                    ResponseReceivedAtField = value;
                    RaisePropertyChanged("ResponseReceivedAt");
                }
            }
        }
    }
}

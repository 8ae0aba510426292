namespace Nordato.Runtime.DataServices
{
    using Domain.Types;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/c")]
    [KnownType(typeof(GetCompatibilityResponse))]
    public class BaseGetCompatibilityResponse : INotifyPropertyChanged, IExtensibleDataObject
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [OptionalField]
        private bool IsClientCompatibleField;

        [OptionalField]
        private bool IsClientLatestVersionField;

        [OptionalField]
        private string ServerVersionField;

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

        [DataMember]
        public bool IsClientCompatible
        {
            get
            {
                return IsClientCompatibleField;
            }

            set
            {
                if (IsClientCompatibleField.Equals(value) == false)
                {
                    IsClientCompatibleField = value;
                    RaisePropertyChanged("IsClientCompatible");
                }
            }
        }

        [DataMember]
        public bool IsClientLatestVersion
        {
            get
            {
                return IsClientLatestVersionField;
            }

            set
            {
                if (IsClientLatestVersionField.Equals(value) == false)
                {
                    IsClientLatestVersionField = value;
                    RaisePropertyChanged("IsClientLatestVersion");
                }
            }
        }

        [DataMember]
        public string ServerVersion
        {
            get
            {
                return ServerVersionField;
            }

            set
            {
                if (ReferenceEquals(ServerVersionField, value) == false)
                {
                    ServerVersionField = value;
                    RaisePropertyChanged("ServerVersion");
                }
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
    }
}

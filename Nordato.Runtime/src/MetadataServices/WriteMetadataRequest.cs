using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Runtime.MetadataServices
{
    /// <remarks/>
    [Serializable]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="WriteMetadataRequest", Namespace="http://nordato.com/ent/ws/1/d/metadata")]
    public class WriteMetadataRequest : BaseRequest {
        
        private SerializableMetadata MetadataField;

        private WriteMetadataOptions OptionsField;

        private Collection<Uri> TargetsField;

        /// <remarks/>
        [DataMemberAttribute(IsRequired=true)]
        public SerializableMetadata Metadata {
            get {
                return this.MetadataField;
            }
            set {
                if ((object.ReferenceEquals(this.MetadataField, value) != true)) {
                    this.MetadataField = value;
                    this.RaisePropertyChanged("Metadata");
                }
            }
        }

        /// <remarks/>
        [DataMemberAttribute(IsRequired=true)]
        public WriteMetadataOptions Options {
            get {
                return this.OptionsField;
            }
            set {
                if ((object.ReferenceEquals(this.OptionsField, value) != true)) {
                    this.OptionsField = value;
                    this.RaisePropertyChanged("Options");
                }
            }
        }

        /// <remarks/>
        [DataMemberAttribute(IsRequired=true)]
        public Collection<Uri> Targets {
            get {
                return this.TargetsField;
            }
            set {
                if ((object.ReferenceEquals(this.TargetsField, value) != true)) {
                    this.TargetsField = value;
                    this.RaisePropertyChanged("Targets");
                }
            }
        }
    }
}

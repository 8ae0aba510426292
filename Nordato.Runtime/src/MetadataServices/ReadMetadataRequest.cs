using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Nordato.Runtime.MetadataServices
{
    /// <remarks/>
    [Serializable]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="ReadMetadataRequest", Namespace="http://nordato.com/ent/ws/1/d/metadata")]
    public class ReadMetadataRequest : BaseRequest {
        
        private ReadMetadataOptions OptionsField;

        private Collection<Uri> TargetsField;

        /// <remarks/>
        [DataMemberAttribute(IsRequired=true)]
        public ReadMetadataOptions Options {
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

using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Nordato.Runtime.MetadataServices
{
    /// <remarks/>
    [Serializable]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="DecryptFileRequest", Namespace="http://nordato.com/ent/ws/1/d/metadata")]
    [KnownTypeAttribute(typeof(RemoveRmsRequest))]
    public class DecryptFileRequest : MetadataServices.BaseRequest
	{
        
        private string FilePathField;

        /// <remarks/>
        [DataMemberAttribute(IsRequired=true)]
        public string FilePath {
            get {
                return this.FilePathField;
            }
            set {
                if ((object.ReferenceEquals(this.FilePathField, value) != true)) {
                    this.FilePathField = value;
                    this.RaisePropertyChanged("FilePath");
                }
            }
        }
    }
}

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
    [DataContractAttribute(Name="ApplyRmsRequest", Namespace="http://nordato.com/ent/ws/1/d/metadata")]
    public class ApplyRmsRequest : EncryptFileRequest
	{
        
        [OptionalField()]
        private bool ForcePfileField;
        
        private string TemplateNameField;

        /// <remarks/>
        [DataMember()]
        public bool ForcePfile {
            get {
                return this.ForcePfileField;
            }
            set {
                if ((this.ForcePfileField.Equals(value) != true)) {
                    this.ForcePfileField = value;
                    this.RaisePropertyChanged("ForcePfile");
                }
            }
        }
        
        /// <remarks/>
        [DataMemberAttribute(IsRequired=true)]
        public string TemplateName
        {
            get
            {
                return this.TemplateNameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.TemplateNameField, value) != true))
                {
                    this.TemplateNameField = value;
                    this.RaisePropertyChanged("TemplateName");
                }
            }
        }
    }
}

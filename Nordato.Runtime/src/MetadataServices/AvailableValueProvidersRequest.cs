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
    [DataContractAttribute(Name="AvailableValueProvidersRequest", Namespace="http://nordato.com/ent/ws/1/d/metadata")]
    public class AvailableValueProvidersRequest : BaseRequest
    {
    }
}

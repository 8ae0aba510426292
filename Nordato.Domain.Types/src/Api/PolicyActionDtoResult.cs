/*
 * Response wrapper that returns a policy action with its context. Both members use IsReference, so
 * an object shared between them is serialized only once.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class PolicyActionDtoResult : DtoBase
    {
        public PolicyActionDtoResult()
        {
        }

        [DataMember]
        public PolicyActionDto PolicyAction { get; set; }

        [DataMember]
        public PolicyActionContext Context { get; set; }
    }
}

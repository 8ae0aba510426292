/*
 * A minimal pointer to an event action that holds only its id and display name.
 * PolicyActionContext and RuleContext use it where the full EventActionDto is not needed.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class EventActionReference : DtoBase
    {
        public EventActionReference()
        {
        }


        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public System.Guid EventActionId { get; set; }
    }
}

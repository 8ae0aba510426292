/*
 * Describes one event action together with its parameter definitions. The owning rule travels as a
 * light RuleReference rather than a full RuleDto, so only its name, id, index and branch flag
 * cross the wire.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class EventActionDto : DtoBase
    {
        public EventActionDto()
        {
        }

        [DataMember]
        public RuleReference ParentRule { get; set; }

        [DataMember]
        public System.Guid EventActionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Parameter definitions of the event action.
        /// </summary>
        [DataMember]
        public IEnumerable<EventActionParameterDto> Parameters { get; set; }
    }
}

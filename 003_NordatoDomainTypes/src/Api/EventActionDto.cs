using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    /// <summary>
    /// Event action definition as seen from one rule.
    /// </summary>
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
        /// Not marked DataMember, so Parameters is never serialized and arrives null on the
        /// receiving side.
        /// </summary>
        public IEnumerable<EventActionParameterDto> Parameters { get; set; }
    }
}

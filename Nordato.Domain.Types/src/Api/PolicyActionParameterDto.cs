/*
 * Holds the value set for one parameter of a policy action. Parameter embeds the full
 * EventActionParameterDto definition, so checks such as Required or PredefinedValues can be made
 * from this object alone.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class PolicyActionParameterDto : DtoBase
    {
        public PolicyActionParameterDto()
        {
        }

        [DataMember]
        public Guid PolicyActionParameterId { get; set; }

        [DataMember]
        public EventActionParameterDto Parameter { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public Multilingual Description { get; set; }
    }
}

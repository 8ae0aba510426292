/*
 * Defines one parameter of an event action: its name, position, localized texts, default and
 * whether it is required. It also says how values are restricted and how the UI shows the
 * parameter. PolicyActionParameterDto embeds one of these and adds the chosen value.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class EventActionParameterDto : DtoBase
    {
        public EventActionParameterDto()
        {
        }

        [DataMember]
        public System.Guid EventActionParameterId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public Multilingual DisplayName { get; set; }

        [DataMember]
        public Multilingual Description { get; set; }

        [DataMember]
        public string DefaultValue { get; set; }

        [DataMember]
        public bool Required { get; set; }

        [DataMember]
        public ParameterValueRestriction ValueMode { get; set; }

        /// <summary>
        /// No constructor fills this, so it is null unless a caller or the payload supplies values.
        /// </summary>
        [DataMember]
        public IEnumerable<string> PredefinedValues { get; set; }

        [DataMember]
        public UiDisplayMode UiDisplayMode { get; set; }
    }
}

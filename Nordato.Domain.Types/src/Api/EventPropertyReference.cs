/*
 * A serializable description of one event property. It is listed in rule and policy action
 * contexts and is used as a rule's TargetProperty.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class EventPropertyReference : DtoBase
    {
        public EventPropertyReference()
        {
        }

        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public System.Guid EventPropertyId { get; set; }

        [DataMember]
        public bool Targetable { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public PropertyType PropertyType { get; set; }

        /// <summary>
        /// Returns FullName unchanged, so string formatting and debugger views show the full name;
        /// when FullName is unset this returns null.
        /// </summary>
        public override string ToString()
        {
            return FullName;
        }
    }
}

/*
 * A serializable pointer to a dynamic property. It can nest further references through
 * SubProperties to form a tree. IsReference lets one instance appear at several points and be
 * written only once.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class DynamicPropertyReference : DtoBase
    {
        public DynamicPropertyReference()
        {
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public System.Guid DynamicPropertyId { get; set; }

        [DataMember]
        public PropertyType DynamicPropertyType { get; set; }

        /// <summary>
        /// The constructor creates no empty sequence, so this stays null unless it is set or
        /// deserialized.
        /// </summary>
        [DataMember]
        public IEnumerable<DynamicPropertyReference> SubProperties { get; set; }

        [DataMember]
        public int Index { get; set; }
    }
}

/*
 * Serializable wrapper around one string value; unlike its neighbours it has no DtoBase base class
 * and no key.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/c", IsReference = true)]
    public class PropertyString
    {
        [DataMember]
        public string PropertyValue { get; set; }
    }
}

/*
 * Base for multi-select entries: Selected is serialized and also tagged with
 * MultiSelectIsSelectedProperty.
 */
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data")]    
    public class MultiSelectEntryBase
    {
        [MultiSelectIsSelectedProperty]
        [DataMember]
        public bool Selected { get; set; }
    }    
}

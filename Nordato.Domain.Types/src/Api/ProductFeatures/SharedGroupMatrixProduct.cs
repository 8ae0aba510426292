/*
 * Pairs a Product with a HasGroup flag and an OverriddenFeatureCount. IsReference lets one
 * instance of this type be serialized once and referenced wherever it recurs.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [DataContract(IsReference = true, Namespace = DataNamespaceProvider.NAMESPACE)]
    public class SharedGroupMatrixProduct
    {
        [DataMember]
        public Product Product { get; set; }

        [DataMember]
        public bool HasGroup { get; set; }

        [DataMember]
        public int OverriddenFeatureCount { get; set; }
    }
}

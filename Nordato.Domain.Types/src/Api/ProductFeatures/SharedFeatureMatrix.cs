/*
 * Serializable container for a list of SharedFeatureMatrixGroup entries. IsReference lets one
 * matrix instance be serialized once and referenced wherever it recurs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [DataContract(IsReference = true, Namespace = DataNamespaceProvider.NAMESPACE)]
    public class SharedFeatureMatrix:DtoBase
    {
        [DataMember]
        public IList<SharedFeatureMatrixGroup> Groups { get; set; }
    }
}

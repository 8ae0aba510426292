/*
 * Response adding a list of FeatureDefinitionGroup entries to the inherited BaseGetResponse
 * members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api.ProductFeatures;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/data")]
    public class GetFeatureDefinitionGroupsResponse : BaseGetResponse
    {
        [DataMember]
        public IList<FeatureDefinitionGroup> FeatureDefinitionGroups { get; set; }
    }
}

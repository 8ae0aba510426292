/*
 * Response adding a single SharedFeatureMatrix object to the inherited BaseGetResponse members.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api.ProductFeatures;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/data")]
    public class GetFeatureMatrixResponse : BaseGetResponse
    {
        [DataMember]
        public SharedFeatureMatrix SharedFeatureMatrix { get; set; }
    }
}

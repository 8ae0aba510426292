using System.Runtime.Serialization;
using Nordato.Domain.Types;

namespace Nordato.Wcf.ServiceContracts.Data
{
    /// <summary>
    /// Asks for feature definition groups.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/data")]
    public class GetFeatureDefinitionGroupsRequest : BaseGetRequest
    {
        /// <summary>
        /// The product whose feature definition groups are asked for.
        /// </summary>
        [DataMember]
        public NordatoProduct Product { get; set; }
    }
}

/*
 * Request naming one config container by id; the id is optional, so when omitted it stays
 * Guid.Empty.
 */
using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api.ProductFeatures;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/data")]
    public class GetFeatureMatrixRequest : BaseGetRequest
    {
        [DataMember]
        public Guid ConfigContainerId { get; set; }
    }
}

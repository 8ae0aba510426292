/*
 * Response carrying a sync interval integer on BaseResponse, not BaseGetResponse; an absent value
 * reads as 0.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api.ProductFeatures;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetSyncIntervalResponse : BaseResponse
    {
        [DataMember(IsRequired = false)]
        public int SyncInterval { get; set; }
    }
}

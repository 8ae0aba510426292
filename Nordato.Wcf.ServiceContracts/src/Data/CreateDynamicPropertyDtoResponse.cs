/*
 * Reply to creating a dynamic property, returning the new DynamicPropertyDto and its
 * DynamicPropertyContext; both elements must appear for the message to deserialize.
 */
namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Api;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class CreateDynamicPropertyDtoResponse : BaseResponse
    {
        [DataMember(IsRequired = true)]
        public DynamicPropertyDto DynamicProperty { get; set; }

        [DataMember(IsRequired = true)]
        public DynamicPropertyContext Context { get; set; }
    }
}

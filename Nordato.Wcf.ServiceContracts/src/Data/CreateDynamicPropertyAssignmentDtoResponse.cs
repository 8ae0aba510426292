/*
 * Reply to creating a dynamic property assignment, returning the created assignment and its
 * DynamicPropertyContext beside whatever BaseResponse carries.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;
namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class CreateDynamicPropertyAssignmentDtoResponse : BaseResponse
    {
        [DataMember(IsRequired = true)]
        public DynamicPropertyAssignmentDto DynamicPropertyAssignment { get; set; }

        [DataMember(IsRequired = true)]
        public DynamicPropertyContext Context { get; set; }
    }
}

/*
 * Empty reply to deleting a license, with only BaseResponse members.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class DeleteLicenseResponse : BaseResponse
    {
    }
}

/*
 * Empty reply to linking a profile and a license, holding only BaseResponse members.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class SetConfigurationProfileLicenseResponse : BaseResponse
    {
    }
}

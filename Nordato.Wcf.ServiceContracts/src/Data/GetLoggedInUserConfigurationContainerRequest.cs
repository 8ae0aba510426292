/*
 * Asks for the config container of the named logged-in user, whose name is required and exposed
 * through ILoggedInUserRequest.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetLoggedInUserConfigurationContainerRequest : BaseGetRequest, ILoggedInUserRequest
    {
        [DataMember(IsRequired = true)]
        public string LoggedInUser { get; set; }
    }
}

/*
 * Asks for the named logged-in user's configuration for one product, exposing the name through
 * ILoggedInUserRequest.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetLoggedInUserConfigurationByProductRequest : BaseGetRequest, ILoggedInUserRequest
    {
        [DataMember(IsRequired = true)]
        public string LoggedInUser { get; set; }

        /// <summary>
        /// Not required; if the element is omitted, the enum keeps its default value.
        /// </summary>
        [DataMember]
        public NordatoProduct Product { get; set; }
    }
}

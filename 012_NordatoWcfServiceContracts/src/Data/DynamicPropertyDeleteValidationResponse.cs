using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    /// <summary>
    /// Named as a response but derives from BaseRequest, so it carries the request fields.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/data")]
    public class DynamicPropertyDeleteValidationResponse : BaseRequest
    {
        /// <summary>
        /// Has no DataMember attribute, so it is not serialized.
        /// </summary>
        public bool Success { get; set; }
    }
}

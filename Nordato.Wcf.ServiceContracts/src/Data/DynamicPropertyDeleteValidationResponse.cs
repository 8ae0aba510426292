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
        /// Has a DataMember attribute, so it is serialized.
        /// </summary>
        [DataMember]
        public bool Success { get; set; }
    }
}

/*
 * Request to delete a dynamic property by id within a configuration; both ids are required
 * elements when the message is deserialized.
 */
namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class DeleteDynamicPropertyDtoRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public Guid DynamicPropertyId { get; set; }

        [DataMember(IsRequired = true)]
        public Guid NordatoConfigurationId { get; set; }
    }
}

/*
 * Request to create a named dynamic property under a parent rule, identifying its function by name
 * and category strings, within one configuration.
 */
namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;
    /// <summary>
    /// The blank line below does not detach this attribute; it still applies to the class.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]

    public class CreateDynamicPropertyDtoRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public Guid ParentRuleId { get; set; }

        [DataMember(IsRequired = true)]
        public string DynamicFunctionName { get; set; }

        [DataMember(IsRequired = true)]
        public string DynamicFunctionCategory { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public Guid NordatoConfigurationId { get; set; }
    }
}

/*
 * Request to assign a value to a dynamic property on a rule branch within a configuration.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class CreateDynamicPropertyAssignmentDtoRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public Guid RuleBranchId { get; set; }
        [DataMember(IsRequired = true)]
        public Guid DynamicPropertyId { get; set; }
        /// <summary>
        /// IsRequired checks only that the element is present, so an empty or nil string still
        /// passes deserialization.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Value { get; set; }
        [DataMember(IsRequired = true)]
        public Guid NordatoConfigurationId { get; set; }
    }
}

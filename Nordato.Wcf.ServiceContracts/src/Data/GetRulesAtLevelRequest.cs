/*
 * Asks for rules of one configuration at a numeric Level; the id, level and license filter flag
 * must all be present on the wire.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetRulesAtLevelRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public Guid NordatoConfigurationId { get; set; }
        [DataMember(IsRequired = true)]
        public int Level { get; set; }
        [DataMember(IsRequired = true)]
        public bool FilterToLicense { get; set; }
        /// <summary>
        /// Optional, so a message without it deserializes as false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IgnoreValidations { get; set; }

    }
}

namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The get feature setting definitions request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetFeatureSettingDefinitionsRequest : BaseGetRequest
    {
        /// <summary>
        /// Feature setting definition id.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid FeatureSettingDefinitionId { get; set; }

        /// <summary>
        /// Feature Definition Id
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid FeatureDefinitionId { get; set; }
    }
}

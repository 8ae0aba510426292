namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The get feature definitions request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetFeatureDefinitionsRequest : BaseGetRequest
    {
        /// <summary>
        /// Gets or sets the feature definition id.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid FeatureDefinitionId { get; set; }
    }
}

namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The get configuration profiles request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetConfigurationProfilesRequest : BaseGetRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetConfigurationProfilesRequest"/> class.
        /// </summary>
        public GetConfigurationProfilesRequest()
        {
            // Defaults to published profiles; because the member is optional, a client that omits
            // it still filters on published ones.
            this.IsPublished = true;
        }

        /// <summary>
        /// Gets or sets the name of the configuration profile
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ProfileName { get; set; }

        /// <summary>
        /// Gets or sets the profile id
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid ProfileId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is published.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsPublished { get; set; }
    }
}

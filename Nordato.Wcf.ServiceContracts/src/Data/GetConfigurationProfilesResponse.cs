namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The get configuration profiles response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetConfigurationProfilesResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the configuration profiles.
        /// </summary>
        [DataMember]
        public IEnumerable<ConfigContainer> ConfigurationProfiles { get; set; }
    }
}

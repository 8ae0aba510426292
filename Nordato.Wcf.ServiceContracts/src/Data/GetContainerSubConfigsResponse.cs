namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The get container sub configurations response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetContainerSubConfigsResponse : BaseResponse
    {
        /// <summary>
        /// Gets or sets the SubConfigurations.
        /// </summary>
        [DataMember]
        public IEnumerable<ContainerSubConfig> SubConfigurations { get; set; }
    }
}

namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The get group response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetGroupResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the groups.
        /// </summary>
        [DataMember]
        public IEnumerable<Group> Groups { get; set; }
    }
}

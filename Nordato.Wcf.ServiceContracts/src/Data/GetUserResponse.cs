namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The get user response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetUserResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the user info.
        /// </summary>
        [DataMember]
        public IEnumerable<User> Users { get; set; }
    }
}

namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The get user request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetUserRequest : BaseGetRequest
    {
        /// <summary>
        /// Gets or sets the Username.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid UserId { get; set; }

        /// <summary>
        /// Gets or sets the config container id.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid ConfigContainerId { get; set; }
    }
}

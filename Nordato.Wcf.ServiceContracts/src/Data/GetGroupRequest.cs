namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The get group request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetGroupRequest : BaseGetRequest
    {
        /// <summary>
        /// Gets or sets the group name.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the group id.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid GroupId { get; set; }

        /// <summary>
        /// Gets or sets the config container id.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid ConfigContainerId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the group is part of an enabled config.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool GroupIsPartOfEnabledConfig { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether duplicates are omitted.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool OmitDuplicates { get; set; }
    }
}

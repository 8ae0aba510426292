namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// One stored config part tied to an ordinary config container.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class SerializedConfigPart : SerializedConfigPartBaseDto
    {
        /// <summary>
        /// The key differs per subclass, so the shared fields stay in the base type.
        /// </summary>
        [PrimaryKeyProperty]
        [DataMember]
        public Guid SerializedConfigPartId { get; set; }

        // added to have relationship to configcontainer - needed for return object for updates
        [DataMember]
        public Guid ConfigContainerId { get; set; }
    }
}

namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The global counterpart of SerializedConfigPart, keyed to a global container.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class SerializedGlobalConfigPart : SerializedConfigPartBaseDto
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid SerializedGlobalConfigPartId { get; set; }

        // added to have relationship to configcontainer - needed for return object for updates
        [DataMember]
        public Guid GlobalConfigContainerId { get; set; }
    }
}

namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;

    /// <summary>
    /// The has configuration changed request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class HasConfigurationChangedRequest : BaseGetRequest
    {
        /// <summary>
        /// Gets or sets the Product
        /// </summary>
        [DataMember(IsRequired = true)]
        public NordatoProduct Product { get; set; }

        /// <summary>
        /// Gets or sets the configuration last modified date.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTime ConfigurationLastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the config container id.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid ConfigContainerId { get; set; }

        /// <summary>
        /// Gets or sets the config container last modified date.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTime ConfigContainerLastModifiedDate { get; set; }
    }
}

namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;

    /// <summary>
    /// The get configurations request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetConfigurationsRequest : BaseGetRequest
    {
        /// <summary>
        /// Gets or sets the configuration name.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ConfigurationName { get; set; }

        /// <summary>
        /// Gets or sets the product.
        /// </summary>
        [DataMember(IsRequired = false)]
        public NordatoProduct Product { get; set; }

        /// <summary>
        /// Gets or sets the product id.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid ProductId { get; set; }

        /// <summary>
        /// Gets or sets the configuration id.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid ConfigurationId { get; set; }

        /// <summary>
        /// Gets or sets the config container id.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid ConfigContainerId { get; set; }
    }
}

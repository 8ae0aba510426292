namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;

    /// <summary>
    /// The get configuration request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetConfigurationRequest : BaseGetRequest
    {
        /// <summary>
        /// Gets or sets the Product type.
        /// </summary>
        [DataMember]
        public NordatoProduct Product { get; set; }

        /// <summary>
        /// Gets or sets the ProductId
        /// </summary>
        [DataMember]
        public Guid ProductId { get; set; }

        /// <summary>
        /// Gets or sets the configuration version.
        /// </summary>
        [DataMember]
        public ConfigurationVersion ConfigurationVersion { get; set; }

        /// <summary>
        /// Gets or sets the configuration id.
        /// </summary>
        [DataMember]
        public Guid ConfigurationId { get; set; }

        /// <summary>
        /// Gets or sets the configuration name.
        /// </summary>
        [DataMember]
        public string ConfigurationName { get; set; }

        /// <summary>
        /// Gets or sets the config container id.
        /// </summary>
        [DataMember(IsRequired=true)]
        public Guid ConfigContainerId { get; set; }
    }
}

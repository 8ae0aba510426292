namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;

    /// <summary>
    /// The install product request.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class InstallProductRequest : BaseRequest
    {
        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Configuration { get; set; }

        /// <summary>
        /// Gets or sets the product to install.
        /// </summary>
        [DataMember(IsRequired = true)]
        public NordatoProduct ProductToInstall { get; set; }
    }
}

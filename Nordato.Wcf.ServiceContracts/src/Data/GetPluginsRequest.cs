using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    /// <summary>
    /// Request with three optional filters. Omitted filters arrive as null or Guid.Empty.
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetPluginsRequest : BaseGetRequest
    {
        /// <summary>
        /// Optional. An absent extension is null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string FileExtension { get; set; }
        /// <summary>
        /// Optional. An absent id is Guid.Empty, and so is NordatoConfigurationId below.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid PluginGuid { get; set; }
        [DataMember(IsRequired = false)]
        public Guid NordatoConfigurationId { get; set; }
    }
}

/*
 * Returns a product's configuration and its display name, both optional on the wire.
 */
using Nordato.Domain.Types.Api.ProductFeatures;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetGlobalConfigurationResponse : BaseGetResponse
    {
        /// <summary>
        /// Declared virtual, so a subclass can override how the configuration is exposed.
        /// </summary>
        [DataMember]
        public virtual ProductConfiguration Configuration { get; set; }
        [DataMember]
        public string ProductName { get; set; }
    }
}

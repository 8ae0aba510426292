/*
 * Concrete global configuration container that adds a list of per-product sub-configurations to
 * the shared base fields.
 */
namespace Nordato.Domain.Types.Api
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class GlobalConfigContainer : GlobalConfigContainerBase
    {
        [DataMember]
        public List<GlobalContainerSubConfig> GlobalContainerSubConfigs { get; set; }
   }
}

/*
 * Configuration for the Tms product: the base ProductConfiguration members plus a collection of
 * plugin runtime settings.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data")]
    [NordatoProduct(NordatoProduct.Tms)]

    public class TmsConfiguration : ProductConfiguration
    {
        private Collection<PluginRuntimeSetting> pluginRuntimeSettings;

        [DataMember]
        public Collection<PluginRuntimeSetting> PluginRuntimeSettings
        {
            // Created empty on first read, so the getter never returns null, also after
            // deserialization that skipped the member.
            get { return pluginRuntimeSettings ?? (pluginRuntimeSettings = new Collection<PluginRuntimeSetting>()); }
            set { pluginRuntimeSettings = value; }
        }

        public TmsConfiguration()
        {
        }
    }
}

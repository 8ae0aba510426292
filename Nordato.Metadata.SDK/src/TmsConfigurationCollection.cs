/*
 * Carries the inputs a metadata read needs: the plugin runtime settings, which are filtered by
 * licence and looked up per plugin, and the licence checked against product features.
 */
using System.Collections.Generic;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Metadata.SDK
{
    public class TmsConfigurationCollection
    {
        public TmsConfiguration TmsConfiguration { get; set; }
        public TmiConfiguration TmiConfiguration { get; set; }
        public List<PluginRuntimeSetting> PluginSettings { get; set; }
        public License License { get; set; }
    }
}

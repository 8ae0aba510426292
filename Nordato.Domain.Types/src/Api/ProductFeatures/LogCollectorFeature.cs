using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>Log Collector.
    /// </summary>
    [ConfigurationFeature("89ebad97-60ae-4302-a674-6da8a4886e9f",
                              "LogCollector",
                              "Log Collector",
                              typeof(LogCollectorSettingsFeatureGroup),
                              10)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]

    [DataContract(Namespace = DataContracts.DataNamespace)]
    public class LogCollectorFeature : FeatureSummary
    {
        /// <summary>URL for the Log Collector Help Link
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("fa200119-e9d2-4d9f-ac4a-329e62b639df",
                                  ConfigurationSettingType.String,
                                  "HelpUrl",
                                  20)]
        [ConfigurationFeatureSettingDefaults("Help URL","URL for the Log Collector Help Link", "")]
        public string HelpUrl { get; set; }

        /// <summary>Enable/disable Log Collector
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("e24ec319-4d80-45d2-9de0-0c4a7ea8bd1d",
                                  ConfigurationSettingType.Bool,
                                  "IsEnabled",
                                  10)]
        [ConfigurationFeatureSettingDefaults("Is Enabled","Enable/disable Log Collector", "false")]
        public bool IsEnabled { get; set; }
    }
}

using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>Nordato Office Add-In settings for Ribbon UI
    /// </summary>
    [ConfigurationFeature("cec4de75-f446-48f4-85ae-b0a1e8893b63",
                              "GeneralRibbonSettings",
                              "General",
                              typeof(RibbonSettingsFeatureGroupFeatureGroup),
                              10)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]

    [DataContract(Namespace = DataContracts.DataNamespace)]
    public class GeneralRibbonSettingsFeature : FeatureSummary
    {
        /// <summary>Position the ribbon group on the left or right
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("dcf43e35-b94f-4d0a-8f9d-351a93a2a194",
                                  ConfigurationSettingType.Enum,
                                  "RibbonLocation",
                                  typeof(AddinSettingsRibbonLocation),
                                  10)]
        [ConfigurationFeatureSettingDefaults("Ribbon Location","Position the ribbon group on the left or right", "Right")]
        public AddinSettingsRibbonLocation RibbonLocation { get; set; }
    }
}

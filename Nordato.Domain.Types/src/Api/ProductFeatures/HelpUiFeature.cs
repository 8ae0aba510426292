using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>Help UI settings
    /// </summary>
    [ConfigurationFeature("7993fc00-c223-4e93-a079-ae789d1073c9",
                              "HelpUi",
                              "Help UI",
                              typeof(HelpSettingsFeatureGroup),
                              20)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tcd, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]

    [DataContract(Namespace = DataContracts.DataNamespace)]
    public class HelpUiFeature : FeatureSummary
    {
        /// <summary>Text to be displayed on Help button.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("36ee6061-9422-4f41-821e-848dfcdaa86e",
                                  ConfigurationSettingType.Multilingual,
                                  "RibbonButtonText",
                                  10)]
        [ConfigurationFeatureSettingDefaults("Help Button Text","Text used for Help Button", "Help...")]
        public string RibbonButtonText { get; set; }
        /// <summary>Text to be displayed for Help button tooltip text.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("e1654610-fdf2-4f43-9fc4-6f2bd451d7ba",
                                  ConfigurationSettingType.Multilingual,
                                  "RibbonButtonToolTipText",
                                  30)]
        [ConfigurationFeatureSettingDefaults("Help Button Tooltip Text","Text used in Tooltip", "Help...")]
        public string RibbonButtonToolTipText { get; set; }

        /// <summary>Text to be displayed for Help button tooltip title.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("80d951bd-a3e0-41f9-92a7-a9b5746a0463",
                                  ConfigurationSettingType.Multilingual,
                                  "RibbonButtonToolTipTitle",
                                  20)]
        [ConfigurationFeatureSettingDefaults("Help Button Tooltip Title","Text used for Title in Tooltip", "Help")]
        public string RibbonButtonToolTipTitle { get; set; }
    }
}

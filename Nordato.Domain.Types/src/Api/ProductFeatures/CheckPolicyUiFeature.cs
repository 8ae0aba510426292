/*
 * Holds the Check Policy ribbon settings for TcoExcel, TcoPowerpoint, TcoWord, Tmc and the master
 * feature. There is one bool that turns the button on. Four multilingual strings cover the button
 * label, the tooltip title, the tooltip text and the message shown when a check raises no alerts.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Registered in CheckPolicySettingsFeatureGroup with number 10, using the same GUID-plus-name
    /// pattern as the other features.
    /// </summary>
    [ConfigurationFeature("8d3edf81-2cd4-493b-afb9-339e0d1a97cf", "CheckPolicyUi", "Check Policy UI", typeof(CheckPolicySettingsFeatureGroup),
        10, true)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data")]
    public class CheckPolicyUiFeature : FeatureSummary
    {
        /// <summary>
        /// Multilingual settings are typed as plain strings. This all-clear message carries number
        /// 10, which falls between the enable flag's 5 and the button text's 20.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("dc2ceb5c-3344-4ea1-a53c-77c5edc9f1a6",
            ConfigurationSettingType.Multilingual, "CheckPolicyAllClearMessageText", 10)]
        [ConfigurationFeatureSettingDefaults("Check Policy 'All Clear' Text",
            "Text displayed when 'Check Policy' raises no alerts", "Validated for compliance with security policy")]
        public string CheckPolicyAllClearMessageText { get; set; }

        /// <summary>
        /// The only bool, with the lowest setting number in this class, 5, and default text
        /// "false".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("404a099d-21d1-4fce-8a89-aef9a8306f4d", ConfigurationSettingType.Bool,
            "EnableCheckPolicy", 5)]
        [ConfigurationFeatureSettingDefaults("Enable Check Policy Button in Ribbon",
            "Enable/disable Check Policy Button in Ribbon", "false")]
        public bool EnableCheckPolicy { get; set; }

        /// <summary>
        /// Ribbon button label, with number 20 and default text "Check Policy".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("42377a7c-d9ee-4a24-9c4e-13b0b130a376",
            ConfigurationSettingType.Multilingual, "RibbonCheckPolicyButtonText", 20)]
        [ConfigurationFeatureSettingDefaults("Check Policy Button Text",
            "Text used for Check Policy Button", "Check Policy")]
        public string RibbonCheckPolicyButtonText { get; set; }

        /// <summary>
        /// Tooltip body text carries number 40, yet it is declared before the title, which carries
        /// 30. Declaration follows alphabetical order, not these numbers.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("01d6cae3-d4ee-46ab-bd26-95090ed8dff6",
            ConfigurationSettingType.Multilingual, "RibbonCheckPolicyButtonTooltipText", 40)]
        [ConfigurationFeatureSettingDefaults("Check Policy Button Tooltip Text",
            "Text used for Check Policy Button Title in Tooltip",
            "Validate for compliance with security policy")]
        public string RibbonCheckPolicyButtonTooltipText { get; set; }

        /// <summary>
        /// Tooltip title with number 30. Its default, "Check Policy", is the same text as the
        /// button label.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("7aebe748-4f4e-4152-97e9-3de8fa30a6f3",
            ConfigurationSettingType.Multilingual, "RibbonCheckPolicyButtonTooltipTitle", 30)]
        [ConfigurationFeatureSettingDefaults("Check Policy Button Tooltip Title",
            "Text used for Check Policy Button Title in Tooltip", "Check Policy")]
        public string RibbonCheckPolicyButtonTooltipTitle { get; set; }
    }
}

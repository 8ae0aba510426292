/*
 * Declares the configuration feature behind the About entry point: one ribbon button with its
 * tooltip, plus the buttons of the About dialog, all as Multilingual text settings on a
 * serializable FeatureSummary subclass. The class-level ConfigurationFeature attribute ties it to
 * AboutSettingsFeatureGroup from FeatureGroups.cs and marks it isAlwaysOn. The SupportedProduct
 * attributes list the product values it applies to. Each property carries a setting guid, a name
 * string that repeats the property name, a trailing number, and a defaults attribute holding a
 * label, a description and the default text.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [ConfigurationFeature("1be62751-16a4-49ad-bbe9-d6666eb8f24c", "AboutUi", "About UI",
        typeof(AboutSettingsFeatureGroup), 10, isAlwaysOn: true)]
    [SupportedProduct(NordatoProduct.TcoExcel)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint)]
    [SupportedProduct(NordatoProduct.TcoWord)]
    [SupportedProduct(NordatoProduct.Tcd)]
    [SupportedProduct(NordatoProduct.Tmc)]
    [SupportedProduct(NordatoProduct.MasterFeature)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class AboutUiFeature : FeatureSummary
    {
        /// <summary>
        /// DataMember has no explicit Name, so the serialized element is the property name itself.
        /// Renaming any property here therefore changes the wire format as well as leaving the
        /// setting name string out of step.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("a97e0725-1700-412a-a95f-b2327fcc359a",
            ConfigurationSettingType.Multilingual,
            "RibbonButtonText",
            10)]
        [ConfigurationFeatureSettingDefaults("About Button Text",
            "Text used for About Button",
            "About...",
            false)]
        public string RibbonButtonText { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting("06b6180c-5910-4662-b94a-2e1662d5b3a3",
            ConfigurationSettingType.Multilingual,
            "RibbonButtonTooltipTitle",
            20)]
        [ConfigurationFeatureSettingDefaults("About Button Tooltip Title",
            "Text used for Title in Tooltip",
            "About",
            false)]
        public string RibbonButtonTooltipTitle { get; set; }

        /// <summary>
        /// Unlike its siblings, this uses the seven-argument defaults form. The default text holds
        /// a {{ProductName}} token, and the token's name is passed again as a separate argument
        /// ahead of three flags.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("ba2dc4e0-7d26-4cde-86f4-937665a62d4b",
            ConfigurationSettingType.Multilingual,
            "RibbonButtonTooltipText",
            30)]
        [ConfigurationFeatureSettingDefaults("About Button Tooltip Text",
            "Text used in Tooltip.",
            "About {{ProductName}}", "ProductName", true, false, false)]
        public string RibbonButtonTooltipText { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting("34b146a4-4097-464f-bc81-a518bb912bff",
            ConfigurationSettingType.Multilingual,
            "DialogViewLogButtonText",
            30)]
        [ConfigurationFeatureSettingDefaults("View Log Button Text",
            "Text used for View Log Button on the About Dialog",
            "View Log",
            false)]
        public string DialogViewLogButtonText { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting("7855cd9c-16ae-4a7a-9171-feffc2338fd0",
            ConfigurationSettingType.Multilingual,
            "DialogSettingsButtonText",
            40)]
        [ConfigurationFeatureSettingDefaults("Dialog Settings Button Text",
            "Text used for Settings Button on the About Dialog",
            "Settings",
            false)]
        public string DialogSettingsButtonText { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting("6f1f87cb-d017-4383-aab5-d2ae6c2e771c",
            ConfigurationSettingType.Multilingual,
            "DialogCloseButtonText",
            50)]
        [ConfigurationFeatureSettingDefaults("Dialog Close Button Text",
            "Text used for Close Button on the About Dialog",
            "Close",
            false)]
        public string DialogCloseButtonText { get; set; }


    }
}

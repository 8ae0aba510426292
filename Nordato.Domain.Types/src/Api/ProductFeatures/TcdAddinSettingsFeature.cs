/*
 * Declares the core configuration feature for the Tcd add-in. It holds an overall IsEnabled
 * switch, two right-click menu switches, the label of the metadata properties menu, the text shown
 * when writing metadata fails, and six numbered pairs of overlay icon and overlay condition
 * strings. Like TcdAddinMultipleFileUiFeature, it sits in TCDAddInSettingsFeatureGroup and passes
 * true and null as the last two ConfigurationFeature arguments. It differs from that feature in
 * its identifier, its name and its integer, 30 rather than 35. Every property is a DataMember with
 * a setting attribute and a defaults attribute, and each default is written as a string, such as
 * "true", "false" or text.
 */
using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{    
    /// <summary>
    /// This Feature exposes core configuration settings of the $res:CompanyName$ Classification for Desktop (TCD) Add-in.
    /// </summary>
    [ConfigurationFeature(
        "ce4bbfd1-16a8-4b8f-a382-8cc0da754be7",        
        "TcdAddinSettings",
        "$res:CompanyName$ Classification for Desktop Add-in Settings",
        typeof(TCDAddInSettingsFeatureGroup),
        30,
        true,
        null
        )]
    [SupportedProduct(NordatoProduct.Tcd, ConfigurationVersion.V1)]
    [DataContract(Namespace = Nordato.Domain.Types.Serialization.Constants.DataContracts.NordatoBaseNamespace)]
    public class TcdAddinSettingsFeature : FeatureSummary
    {
        /// <summary>
        /// Of the three Bool settings here, this is the only one whose default text is "false".
        /// That value matches the false a new instance already holds, because the property has no
        /// initializer.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "b58843c1-c0a3-4820-af3b-402cb219d0b5",
            ConfigurationSettingType.Bool,
            nameof(TcdAddinSettingsFeature.EnableFlyoutMenu),
            20)]
        [ConfigurationFeatureSettingDefaults(
            "Enable Flyout Menu",
            "Enable/disable explorer right-click flyout menu", 
            "false")]
        public bool EnableFlyoutMenu { get; set; }

        /// <summary>
        /// Switches the right-click menu entry whose text comes from MetadataPropertiesMenuLabel.
        /// The two settings are independent, so the label keeps its value while this switch is
        /// false.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "ea3bbd6e-abc3-4cc9-97fd-22b2e107f963",
            ConfigurationSettingType.Bool,
            nameof(TcdAddinSettingsFeature.EnableMetadataPropertiesMenu),
            7)]
        [ConfigurationFeatureSettingDefaults(
            "Enable Metadata Properties Menu",
            "Enable/disable explorer right-click metadata properties menu",
            "true")]
        public bool EnableMetadataPropertiesMenu { get; set; }

        /// <summary>
        /// Paired by index with IconOverlayIcon0. The integers step by 10 and alternate between
        /// icon and condition: Icon0 100, Condition0 110, Icon1 120, and so on up to Condition5 at
        /// 210. A seventh pair that kept the pattern would reach 220, the integer
        /// WriteFailureDialogText already uses.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "79bd900d-52bf-4626-b80f-296a73a353db",
            ConfigurationSettingType.String,
            nameof(TcdAddinSettingsFeature.IconOverlayCondition0),
            110)]
        [ConfigurationFeatureSettingDefaults(
            "First overlay condition",
            "First condition for wether to show icon",
            "")]
        public string IconOverlayCondition0 { get; set; }

        /// <summary>
        /// Condition of the second pair, integer 130, matched to IconOverlayIcon1 at 120. Condition
        /// values are String settings, and nothing in this class checks their syntax.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "582a8ae2-98f7-4f5a-b939-b8bc6f6b681d",
            ConfigurationSettingType.String,
            nameof(TcdAddinSettingsFeature.IconOverlayCondition1),
            130)]
        [ConfigurationFeatureSettingDefaults(
            "Second overlay condition",
            "Second condition for wether to show icon",
            "")]
        public string IconOverlayCondition1 { get; set; }

        /// <summary>
        /// Condition of the third pair, integer 150, following IconOverlayIcon2 at 140.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "ae0ddbb3-ccd4-4d73-bd42-aca8512398b1",
            ConfigurationSettingType.String,
            nameof(TcdAddinSettingsFeature.IconOverlayCondition2),
            150)]
        [ConfigurationFeatureSettingDefaults(
            "Third overlay condition",
            "Third condition for wether to show icon",
            "")]
        public string IconOverlayCondition2 { get; set; }

        /// <summary>
        /// Condition of the fourth pair, integer 170, following IconOverlayIcon3 at 160.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "16125d08-fc74-4cc8-a76b-f7f4483b4d84",
            ConfigurationSettingType.String,
            nameof(TcdAddinSettingsFeature.IconOverlayCondition3),
            170)]
        [ConfigurationFeatureSettingDefaults(
            "Fourth overlay condition",
            "Fourth condition for wether to show icon",
            "")]
        public string IconOverlayCondition3 { get; set; }

        /// <summary>
        /// Condition of the fifth pair, integer 190, following IconOverlayIcon4 at 180.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "bfe6b938-6b82-4ca1-9e4e-fe895abef40f",
            ConfigurationSettingType.String,
            nameof(TcdAddinSettingsFeature.IconOverlayCondition4),
            190)]
        [ConfigurationFeatureSettingDefaults(
            "Fifth overlay condition",
            "Fifth condition for wether to show icon",
            "")]
        public string IconOverlayCondition4 { get; set; }

        /// <summary>
        /// Condition of the last pair, integer 210, following IconOverlayIcon5 at 200. There are
        /// six pairs, indexed 0 to 5.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "15f2da15-1d04-46fb-be68-a515ba925c61",
            ConfigurationSettingType.String,
            nameof(TcdAddinSettingsFeature.IconOverlayCondition5),
            210)]
        [ConfigurationFeatureSettingDefaults(
            "Sixth overlay condition",
            "Sixth condition for wether to show icon",
            "")]
        public string IconOverlayCondition5 { get; set; }

        /// <summary>
        /// Icon of the first pair. It is declared after all six conditions because properties are
        /// listed alphabetically, while its integer, 100, is lower than the 110 of
        /// IconOverlayCondition0.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "70d18b13-787c-463f-ae48-7c7c7d11315a",
            ConfigurationSettingType.String,
            nameof(TcdAddinSettingsFeature.IconOverlayIcon0),
            100)]
        [ConfigurationFeatureSettingDefaults(
            "First overlay icon",
            "First icon to show as overlay",
            "")]
        public string IconOverlayIcon0 { get; set; }

        /// <summary>
        /// Icon of the second pair, integer 120, one step before IconOverlayCondition1 at 130.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "9201ab4f-dde3-485c-bef5-7bbd628e39e6",
            ConfigurationSettingType.String,
            nameof(TcdAddinSettingsFeature.IconOverlayIcon1),
            120)]
        [ConfigurationFeatureSettingDefaults(
            "Second overlay icon",
            "Second icon to show as overlay",
            "")]
        public string IconOverlayIcon1 { get; set; }

        /// <summary>
        /// Icon of the third pair, integer 140, paired with IconOverlayCondition2 at 150.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "388e598e-605e-4af5-9fc0-06582cbcb6ed",
            ConfigurationSettingType.String,
            nameof(TcdAddinSettingsFeature.IconOverlayIcon2),
            140)]
        [ConfigurationFeatureSettingDefaults(
            "Third overlay icon",
            "Third icon to show as overlay",
            "")]
        public string IconOverlayIcon2 { get; set; }

        /// <summary>
        /// Icon of the fourth pair, integer 160, paired with IconOverlayCondition3 at 170.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "3a4006ba-6124-4209-9f54-304aa71f751b",
            ConfigurationSettingType.String,
            nameof(TcdAddinSettingsFeature.IconOverlayIcon3),
            160)]
        [ConfigurationFeatureSettingDefaults(
            "Fourth overlay icon",
            "Fourth icon to show as overlay",
            "")]
        public string IconOverlayIcon3 { get; set; }

        /// <summary>
        /// Icon of the fifth pair, integer 180, paired with IconOverlayCondition4 at 190.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "6432f68c-a598-4c6d-928d-aa64aa7cca6f",
            ConfigurationSettingType.String,
            nameof(TcdAddinSettingsFeature.IconOverlayIcon4),
            180)]
        [ConfigurationFeatureSettingDefaults(
            "Fifth overlay icon",
            "Fifth icon to show as overlay",
            "")]
        public string IconOverlayIcon4 { get; set; }

        /// <summary>
        /// Icon of the sixth and last pair, integer 200, paired with IconOverlayCondition5 at 210.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "248c368d-6d17-440c-ba50-8eb69c6083f9",
            ConfigurationSettingType.String,
            nameof(TcdAddinSettingsFeature.IconOverlayIcon5),
            200)]
        [ConfigurationFeatureSettingDefaults(
            "Sixth overlay icon",
            "Sixth icon to show as overlay",
            "")]
        public string IconOverlayIcon5 { get; set; }

        /// <summary>
        /// Carries the lowest integer in this feature, 5, with EnableMetadataPropertiesMenu at 7.
        /// The default "true" is only attribute text, so a new instance holds false until the
        /// property is assigned.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "1436a225-efaf-4765-aab6-7c505885a726",
            ConfigurationSettingType.Bool,
            nameof(TcdAddinSettingsFeature.IsEnabled),
            5)]
        [ConfigurationFeatureSettingDefaults(
            "Is Enabled",
            "Enable/disable Classification for Desktop",
            "true")]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Multilingual label text. Its integer, 10, lies between EnableMetadataPropertiesMenu at 7
        /// and EnableFlyoutMenu at 20.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "0582daa9-34dd-4dc6-8fa6-fa80c9d85393",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinSettingsFeature.MetadataPropertiesMenuLabel),
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Metadata Properties Menu Label",
            "Text displayed in Explorer right-click menu to open the Select Dialog",
            "Metadata Properties")]
        public string MetadataPropertiesMenuLabel { get; set; }

        /// <summary>
        /// The default embeds {{Item.FileName}}, singular Item, unlike the Items.* tokens of the
        /// multiple-file feature. It passes the same name as the fourth defaults argument, with
        /// allowSettingInValueToBeUsedInTemplateString set to false.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
         "d8b9d3a5-58aa-4b0a-bbd6-f938b80b6707",
         ConfigurationSettingType.Multilingual,
         nameof(TcdAddinSettingsFeature.WriteFailureDialogText),
         220)]
        [ConfigurationFeatureSettingDefaults(
            "Metadata Write Failure Dialog Text",
            "Message displayed when writing metadata fails",
            "Unable to write metadata properties to {{Item.FileName}} .",
            "Item.FileName",
            allowSettingInValueToBeUsedInTemplateString: false)]
        public string WriteFailureDialogText { get; set; }

    }
}

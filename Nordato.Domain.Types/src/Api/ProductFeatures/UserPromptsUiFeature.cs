/*
 * Declares the multilingual captions shared by prompt windows: the title bar text and the Apply,
 * No, Yes, Cancel and OK button labels. It is the third feature (30) in UserSettingsFeatureGroup
 * and the only one of the three that also lists Tcd as a supported product.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;
    using System.ComponentModel.DataAnnotations;
    using Nordato.Domain.Types;

    /// <summary>
    /// Setting numbers order the title first (10), then Apply 20, No 30, Yes 40, Cancel 50 and OK
    /// 60. This differs from the alphabetical order DataContractSerializer uses for these
    /// DataMembers, which set no Order. The title default is a token wrapped in dollar signs rather
    /// than literal text, in the same form as TcoAddinSettingsFeature's display name. Each button
    /// default is the plain English word, and a new instance holds null for every string until
    /// values are assigned.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [ConfigurationFeature(
        "55bb36f6-0795-4ef3-b267-b44ba3c4ae70",
        "UserPromptsUi",
        "User Prompts UI",
        typeof(UserSettingsFeatureGroup),
        30,
        true, 
        null)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tcd, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    public class UserPromptsUiFeature : FeatureSummary
    {
        /// <summary>
        /// Text to show on "Apply" button in prompt window
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "43017d3b-1c66-4f49-ac45-7c68350f3d45",
            ConfigurationSettingType.Multilingual,
            "PromptApplyButtonText",
            20)]
        [ConfigurationFeatureSettingDefaults(
            "Apply Button Text",
            "Text on 'Apply' buttons",
            "Apply")]
        public string PromptApplyButtonText { get; set; }

        /// <summary>
        /// Text to show on "Cancel" button in prompt window
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "26523acb-3e97-489d-a509-5b518a141b1c",
            ConfigurationSettingType.Multilingual,
            "PromptCancelButtonText",
            50)]
        [ConfigurationFeatureSettingDefaults(
            "Cancel Button Text",
            "Text on 'Cancel' buttons",
            "Cancel")]
        public string PromptCancelButtonText { get; set; }

        /// <summary>
        /// Text to show on title bar of prompt window
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "c4d5ac61-f3dc-412e-bd82-e2b6ec3b7f21",
            ConfigurationSettingType.Multilingual,
            "PromptDialogTitle",
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Dialog Title",
            "Title of dialog window",
            "$res:CompanyName$")]
        public string PromptDialogTitle { get; set; }

        /// <summary>
        /// Text to show on "No" button in prompt window
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "3dc85b27-235b-4772-9f16-00a205d12d15",
            ConfigurationSettingType.Multilingual,
            "PromptNoButtonText",
            30)]
        [ConfigurationFeatureSettingDefaults(
            "No Button Text",
            "Text on 'No' buttons",
            "No")]
        public string PromptNoButtonText { get; set; }

        /// <summary>
        /// Text to show on "OK" button in prompt window
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "a0d248e3-5fda-4cdd-be0b-8af110c7ace7",
            ConfigurationSettingType.Multilingual,
            "PromptOkButtonText",
            60)]
        [ConfigurationFeatureSettingDefaults(
            "OK Button Text",
            "Text on 'OK' buttons",
            "OK")]
        public string PromptOkButtonText { get; set; }

        /// <summary>
        /// Text to show on "Yes" button in prompt window
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "89202422-dab4-4dc6-8727-86e33217892e",
            ConfigurationSettingType.Multilingual,
            "PromptYesButtonText",
            40)]
        [ConfigurationFeatureSettingDefaults(
            "Yes Button Text",
            "Text on 'Yes' buttons",
            "Yes")]
        public string PromptYesButtonText { get; set; }
    }
}

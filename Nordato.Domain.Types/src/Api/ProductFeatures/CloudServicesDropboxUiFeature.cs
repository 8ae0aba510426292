/*
 * Holds the Dropbox upload settings for TcoWord, TcoExcel, TcoPowerpoint and the master feature.
 * It has a bool that turns the ribbon button on and multilingual texts for that button and its
 * tooltip, the login dialog, the folder selection dialog and the upload outcome messages. Its ten
 * properties match the Box feature's names and setting numbers one for one. They differ from Box
 * only in their GUIDs and in their provider-specific default texts.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Number 10 in CloudServicesSettingsFeatureGroup, ahead of the Box feature's 20.
    /// </summary>
    [ConfigurationFeature("ee47e39b-d828-4457-b727-1ac04ffaf69d", "CloudServicesDropboxUi", "Dropbox Integration", typeof(CloudServicesSettingsFeatureGroup),
        10, true)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data")]
    public class CloudServicesDropboxUiFeature : FeatureSummary
    {
        /// <summary>
        /// Login dialog title, with number 50 and default text "Log in to Dropbox Account".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("e9777b46-73a8-4f08-bb41-01d73c58e601",
            ConfigurationSettingType.Multilingual, "AuthDialogTitle", 50)]
        [ConfigurationFeatureSettingDefaults("Dropbox Authentication Dialog Title",
            "Title for Dropbox Authentication Dialog", "Log in to Dropbox Account")]
        public string AuthDialogTitle { get; set; }

        /// <summary>
        /// Ribbon button label with number 20. Its default, "Upload to Dropbox", is reused by the
        /// tooltip title.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("1bd464e0-1272-47e6-b5aa-2d7cb22a94fe",
            ConfigurationSettingType.Multilingual, "ButtonText", 20)]
        [ConfigurationFeatureSettingDefaults("Dropbox Button Text", "Text used for Dropbox button",
            "Upload to Dropbox")]
        public string ButtonText { get; set; }

        /// <summary>
        /// Cancel button of the folder selection dialog, with number 80 and default text "Cancel",
        /// both as in the Box feature.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("2dfda881-8278-40cf-adb4-7c783ad9136d",
            ConfigurationSettingType.Multilingual, "FoldersDialogCancelButtonText", 80)]
        [ConfigurationFeatureSettingDefaults("Dropbox Folder Selection Cancel Button Text",
            "Text used for Cancel Button", "Cancel")]
        public string FoldersDialogCancelButtonText { get; set; }

        /// <summary>
        /// Confirming button of the folder selection dialog, with number 70 and default text
        /// "Select".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("9999eeca-f3ec-4506-9335-eb30cd8f4d2a",
            ConfigurationSettingType.Multilingual, "FoldersDialogSelectButtonText", 70)]
        [ConfigurationFeatureSettingDefaults("Dropbox Folder Selection Return Button Text",
            "Text used for Return Button", "Select")]
        public string FoldersDialogSelectButtonText { get; set; }

        /// <summary>
        /// Folder selection dialog title, with number 60 and default text "Dropbox Explorer".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("1940f160-4b8b-4760-a38c-0b1b890544b4",
            ConfigurationSettingType.Multilingual, "FoldersDialogTitle", 60)]
        [ConfigurationFeatureSettingDefaults("Dropbox Folder Selection Dialog Title",
            "Title for Dropbox Folder Selection Dialog", "Dropbox Explorer")]
        public string FoldersDialogTitle { get; set; }

        /// <summary>
        /// Enable flag with the lowest number, 10. Its default is the string "false", because the
        /// defaults attribute takes text for every setting kind.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("4584a78c-4e08-4a03-b703-759f86804bd6", ConfigurationSettingType.Bool,
            "IsEnabled", 10)]
        [ConfigurationFeatureSettingDefaults(
            "Enable Dropbox Integration", "Enable/disable Dropbox button in Ribbon", "false")]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Tooltip body text with number 40 and default text "Dropbox Integration", the same as the
        /// feature's display name.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("53a0cef3-82cb-4308-8a1d-95907af3d5e0",
            ConfigurationSettingType.Multilingual, "TooltipText", 40)]
        [ConfigurationFeatureSettingDefaults("Dropbox Button Tooltip Text",
            "Text used for Dropbox button tooltip text", "Dropbox Integration")]
        public string TooltipText { get; set; }

        /// <summary>
        /// Tooltip title with number 30, defaulting to the same text as the button label.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("95f775d0-195a-4b2b-af00-6633afee9c0c",
            ConfigurationSettingType.Multilingual, "TooltipTitle", 30)]
        [ConfigurationFeatureSettingDefaults("Dropbox Button Tooltip Title",
            "Text used for Dropbox button title in tooltip", "Upload to Dropbox")]
        public string TooltipTitle { get; set; }

        /// <summary>
        /// Failure message with the highest number, 100, and the same provider-neutral default text
        /// as the Box feature.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("00efaddf-8f22-4502-a95f-313de6c493c6",
            ConfigurationSettingType.Multilingual, "UploadFailureMessageText", 100)]
        [ConfigurationFeatureSettingDefaults("Failure message for Dropbox Upload",
            "Failure message for Dropbox Upload", "Upload to Cloud failed")]
        public string UploadFailureMessageText { get; set; }

        /// <summary>
        /// Success message with number 90. Its default, "Upload to Cloud was successful", is
        /// identical to Box's.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("c8ba73fa-1c6e-4578-93ae-414caa4563c7",
            ConfigurationSettingType.Multilingual, "UploadSuccessMessageText", 90)]
        [ConfigurationFeatureSettingDefaults("Success message for Dropbox Upload",
            "Success message for Dropbox Upload", "Upload to Cloud was successful")]
        public string UploadSuccessMessageText { get; set; }
    }
}

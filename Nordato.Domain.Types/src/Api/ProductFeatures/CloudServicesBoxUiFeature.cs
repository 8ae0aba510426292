/*
 * Holds the Box upload settings for TcoWord, TcoExcel, TcoPowerpoint and the master feature. It
 * has an enable flag and multilingual texts for the ribbon button and its tooltip, the
 * authentication dialog, the folder selection dialog and the upload result messages. The setting
 * names match those of the Dropbox feature one for one, but each setting here has its own GUID.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Shares CloudServicesSettingsFeatureGroup with the Dropbox feature, which carries number 10
    /// where this one carries 20.
    /// </summary>
    [ConfigurationFeature("67c6fd1f-e13b-4737-97e0-279fa8e5ef9d", "CloudServicesBoxUi", "Box Integration", typeof(CloudServicesSettingsFeatureGroup),
        20, true)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data")]
    public class CloudServicesBoxUiFeature : FeatureSummary
    {
        /// <summary>
        /// Setting numbers in this class run from 10 to 100 in steps of 10, while the properties
        /// are declared alphabetically. The authentication dialog title takes 50.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("7f83bf5f-28d8-448f-b4a9-02ba844e0e25",
            ConfigurationSettingType.Multilingual, "AuthDialogTitle", 50)]
        [ConfigurationFeatureSettingDefaults("Box Authentication Dialog Title",
            "Title for Box Authentication Dialog", "Log in to Box Account")]
        public string AuthDialogTitle { get; set; }

        /// <summary>
        /// Ribbon button label, with number 20 and default text "Upload to Box".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("044a80a5-355a-4442-9a9f-ae3075df69b4",
            ConfigurationSettingType.Multilingual, "ButtonText", 20)]
        [ConfigurationFeatureSettingDefaults("Box Button Text", "Text used for Box button", "Upload to Box")]
        public string ButtonText { get; set; }

        /// <summary>
        /// Cancel button of the folder selection dialog, with number 80 and default text "Cancel".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("cc7d91c4-52d6-4279-926e-10a2952a5826",
            ConfigurationSettingType.Multilingual, "FoldersDialogCancelButtonText", 80)]
        [ConfigurationFeatureSettingDefaults("Box Folder Selection Cancel Button Text",
            "Text used for Cancel Button", "Cancel")]
        public string FoldersDialogCancelButtonText { get; set; }

        /// <summary>
        /// Confirming button of the folder selection dialog, with number 70 and default text
        /// "Select".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("a565e2c0-ce2a-47ff-a4b3-3d4ae1c07d6f",
            ConfigurationSettingType.Multilingual, "FoldersDialogSelectButtonText", 70)]
        [ConfigurationFeatureSettingDefaults("Box Folder Selection Return Button Text",
            "Text used for Return Button", "Select")]
        public string FoldersDialogSelectButtonText { get; set; }

        /// <summary>
        /// Folder selection dialog title, with number 60 and default text "Box Explorer".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("e1d454dd-4c15-4229-9286-e55fa76f9ca7",
            ConfigurationSettingType.Multilingual, "FoldersDialogTitle", 60)]
        [ConfigurationFeatureSettingDefaults("Box Folder Selection Dialog Title",
            "Title for Box Folder Selection Dialog", "Box Explorer")]
        public string FoldersDialogTitle { get; set; }

        /// <summary>
        /// The only bool, holding the lowest number, 10, with default text "false".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("10b74728-caa5-460b-968a-6d5c0cd714ba", ConfigurationSettingType.Bool,
            "IsEnabled", 10)]
        [ConfigurationFeatureSettingDefaults("Enable Box integration", "Enable/disable Box button in Ribbon", "false")]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Tooltip body text with number 40. Its default, "Box Integration", matches the feature's
        /// display name.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("8d290b21-362e-48ee-8690-06e03bacdead",
            ConfigurationSettingType.Multilingual, "TooltipText", 40)]
        [ConfigurationFeatureSettingDefaults("Box Button Tooltip Text", "Text used for Box button tooltip text",
            "Box Integration")]
        public string TooltipText { get; set; }

        /// <summary>
        /// Tooltip title with number 30. Its default, "Upload to Box", is the same as the button
        /// label's.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("bc2246d2-a8ed-4810-878d-2306c60d7564",
            ConfigurationSettingType.Multilingual, "TooltipTitle", 30)]
        [ConfigurationFeatureSettingDefaults("Box Button Tooltip Title",
            "Text used for Box button title in tooltip", "Upload to Box")]
        public string TooltipTitle { get; set; }

        /// <summary>
        /// The failure message takes the highest number, 100. Its default text, "Upload to Cloud
        /// failed", names no provider and is word for word the same as the Dropbox feature's.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("26492d37-810c-41a3-8ac4-a192ba23baaf",
            ConfigurationSettingType.Multilingual, "UploadFailureMessageText", 100)]
        [ConfigurationFeatureSettingDefaults("Failure message for Box Upload", "Failure message for Box Upload",
            "Upload to Cloud failed")]
        public string UploadFailureMessageText { get; set; }

        /// <summary>
        /// Success message with number 90. Its default, "Upload to Cloud was successful", is also
        /// shared with the Dropbox feature.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("94dcb897-6d74-45b6-9805-79d5fc49d14d",
            ConfigurationSettingType.Multilingual, "UploadSuccessMessageText", 90)]
        [ConfigurationFeatureSettingDefaults("Success message for Box Upload", "Success message for Box Upload",
            "Upload to Cloud was successful")]
        public string UploadSuccessMessageText { get; set; }
    }
}

/*
 * Declares the configuration feature for the Tcd product that holds the settings of the
 * multiple-file selection UI. It has one Bool switch, EnableMultipleFileSelection, and fifteen
 * Multilingual texts: the too-many-files warning, the progress dialog, the results dialog and the
 * unsaved-results-log prompt. Every property is a DataMember, so it is serialized under its own
 * property name; renaming one changes that name. Each property also carries two attributes.
 * ConfigurationFeatureSetting holds an identifier string, the setting type, the property name
 * through nameof, and an integer. ConfigurationFeatureSettingDefaults holds the display name, the
 * description and the default value as text. The class has no methods, so the defaults exist here
 * only as attribute strings.
 */
using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// This feature controls the multiple file selection UI of the TCD Add-In. 
    /// </summary>
    [ConfigurationFeature(
        "c6b97769-11bf-437d-9250-eb32858951e5",
        "TcdAddinMultipleFileUi",
        "Multiple File Selection UI",
        typeof(TCDAddInSettingsFeatureGroup),
        35,
        true,
        null
        )]
    [SupportedProduct(NordatoProduct.Tcd, ConfigurationVersion.V1)]
    [DataContract(Namespace = Nordato.Domain.Types.Serialization.Constants.DataContracts.NordatoBaseNamespace)]
    public class TcdAddinMultipleFileUiFeature : FeatureSummary
    {
        /// <summary>
        /// Label of the confirming button in the unsaved-results-log prompt. The prompt's four
        /// settings have adjacent integers: message 320, title 325, this label 326 and the deny
        /// label 327.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "f5a82e49-968d-4fad-933b-4b1e1f05e9b6",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.ConfirmExitUnsavedResultsLog),
            326)]
        [ConfigurationFeatureSettingDefaults(
            "Confirm Exit Unsaved Results Log Dialog",
            "The label of the button that confirms exit without saving the results log.",
            "Yes")]
        public string ConfirmExitUnsavedResultsLog { get; set; }

        /// <summary>
        /// Counterpart label to ConfirmExitUnsavedResultsLog, with the default "No". The two
        /// strings are independent settings, so nothing here stops both from holding the same text.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "49230c09-f523-4d23-b215-9dbbec49a9e0",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.DenyExitUnsavedResultsLog),
            327)]
        [ConfigurationFeatureSettingDefaults(
            "Deny Exit Unsaved Results Log Dialog",
            "The label of the button that deny exit without saving the results log.",
            "No")]
        public string DenyExitUnsavedResultsLog { get; set; }

        /// <summary>
        /// The only Bool setting in this feature. Its default is the string "true", but the
        /// auto-property has no initializer, so a newly constructed instance holds false until the
        /// property is assigned or deserialized.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "944a3e64-2edc-49da-b616-d5596b6d2c11",
            ConfigurationSettingType.Bool,
            nameof(TcdAddinMultipleFileUiFeature.EnableMultipleFileSelection),
            230)]
        [ConfigurationFeatureSettingDefaults(
            "Enable Multiple File Selection",
            "Enable/disable classification of multiple files",
            "true")]
        public bool EnableMultipleFileSelection { get; set; }

        /// <summary>
        /// The default text embeds {{Items.MaxSelectedCount}}, and the same name is passed as the
        /// fourth argument of the defaults attribute, together with
        /// allowSettingInValueToBeUsedInTemplateString set to false. An edited text that drops the
        /// double-brace token no longer mentions the name declared alongside it.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "45ef4909-f693-463f-82ee-4b7875610d22",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.MaxFilesExceededWarning),
            240)]
        [ConfigurationFeatureSettingDefaults(
            "Too Many Files Selected Dialog Text",
            "Message to display when number of files selected exceeds the maximum",
            "The maximum number of files you may classify at once is {{Items.MaxSelectedCount}}. Select fewer files and retry the operation.",
            "Items.MaxSelectedCount",
            allowSettingInValueToBeUsedInTemplateString: false)]
        public string MaxFilesExceededWarning { get; set; }

        /// <summary>
        /// Cancel button text of the progress dialog. Its integer, 350, follows ProgressDialogTitle
        /// at 330 and ProgressDialogMessage at 340.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "890e8d6a-9fb9-485e-b2af-41a036ec67f0",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.ProgressDialogCancelButton),
            350)]
        [ConfigurationFeatureSettingDefaults(
            "Progress Dialog Cancel Button",
            "Text on Cancel button",
            "Cancel")]
        public string ProgressDialogCancelButton { get; set; }

        /// <summary>
        /// Plain text without a template token, unlike MaxFilesExceededWarning, so the defaults
        /// attribute gets only its three strings.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "2a07da79-1de4-4513-8613-d5ecdac3c9e2",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.ProgressDialogMessage),
            340)]
        [ConfigurationFeatureSettingDefaults(
            "Progress Dialog Message",
            "Text of progress dialog message",
            "Progress")]
        public string ProgressDialogMessage { get; set; }

        /// <summary>
        /// Has the same default text as ResultDialogTitle. The two are separate settings with
        /// separate identifiers, so changing one leaves the other as it was.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "a9b0981f-b55e-4386-9d8c-334e4a597500",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.ProgressDialogTitle),
            330)]
        [ConfigurationFeatureSettingDefaults(
            "Progress Dialog Title",
            "Title of progress dialog",
            "NORDATO Classification for Desktop")]
        public string ProgressDialogTitle { get; set; }

        /// <summary>
        /// The results dialog's settings use the integers 250 to 310 in steps of 10: title 250,
        /// success 260, OK 270, file count 280, fail 290, save 300, and this details button at 310.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "1927476f-37b9-4857-af0b-c4888479adc8",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.ResultDialogDetailsButton),
            310)]
        [ConfigurationFeatureSettingDefaults(
            "Results Dialog Details Button",
            "Text on Details button",
            "Details")]
        public string ResultDialogDetailsButton { get; set; }

        /// <summary>
        /// Text for the case where some metadata cannot be written. ResultDialogSuccessMessage
        /// covers the case where all files succeed.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "b6d4246e-d31f-46b7-8e43-50147c81583e",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.ResultDialogFailMessage),
            290)]
        [ConfigurationFeatureSettingDefaults(
            "Results Dialog Fail Message",
            "Text displayed when some metadata is unable to be written",
            "Unable to write metadata to file(s).")]
        public string ResultDialogFailMessage { get; set; }

        /// <summary>
        /// The default text contains {{Items.Count}}. Unlike MaxFilesExceededWarning, its defaults
        /// attribute passes no template name and no template flag, only the three strings.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "545017d2-0089-4139-b113-73f2e338e0e0",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.ResultDialogFileCount),
            280)]
        [ConfigurationFeatureSettingDefaults(
            "Results Dialog File Counters",
            "Text indicating number of files acted upon",
            "Total files: {{Items.Count}}")]
        public string ResultDialogFileCount { get; set; }

        /// <summary>
        /// Plain label text. As a string auto-property without an initializer, it is null on a new
        /// instance until it is assigned.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "a9f4d90b-680b-40fb-9175-3382a9c2d36e",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.ResultDialogOkButton),
            270)]
        [ConfigurationFeatureSettingDefaults(
            "Results Dialog OK Button",
            "Text on OK button",
            "OK")]
        public string ResultDialogOkButton { get; set; }

        /// <summary>
        /// Label of the button that saves the results log, the same log that the
        /// unsaved-results-log reminder settings below refer to.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "23d4be90-88cd-421d-980f-8a9ff4b2c2b6",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.ResultDialogSaveButton),
            300)]
        [ConfigurationFeatureSettingDefaults(
            "Results Dialog Save Button",
            "Text on Save Results Log button",
            "Save Results Log")]
        public string ResultDialogSaveButton { get; set; }

        /// <summary>
        /// Default text for the outcome in which every file succeeded. ResultDialogFailMessage
        /// holds the text for the failure outcome.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "c44c8c93-c55c-463e-84f2-c086ba44bbcb",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.ResultDialogSuccessMessage),
            260)]
        [ConfigurationFeatureSettingDefaults(
            "Results Dialog Success Message",
            "Text displayed when all files succeeded",
            "All files successfully classified.")]
        public string ResultDialogSuccessMessage { get; set; }

        /// <summary>
        /// Lowest integer of the results-dialog settings, 250, though the alphabetical declaration
        /// order puts this property near the end.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "d62be51c-6e3b-44f6-bed6-5fd81e899937",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.ResultDialogTitle),
            250)]
        [ConfigurationFeatureSettingDefaults(
            "Results Dialog Title",
            "Title of results dialog",
            "NORDATO Classification for Desktop")]
        public string ResultDialogTitle { get; set; }

        /// <summary>
        /// Question text of the unsaved-results-log prompt, answered through the
        /// ConfirmExitUnsavedResultsLog and DenyExitUnsavedResultsLog labels declared at the top of
        /// the class.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "b4fc4b6b-ce94-4733-b6af-b88f501cbc7a",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.UserPromptUnsavedReminderMessage),
            320)]
        [ConfigurationFeatureSettingDefaults(
            "Unsaved Results Log Dialog Message",
            "The prompt message reminding user to save results log.",
            "The results log file has not been saved. Are you sure you want to exit?")]
        public string UserPromptUnsavedReminderMessage { get; set; }

        /// <summary>
        /// Title of the same prompt. Its integer, 325, lies between the message at 320 and the
        /// confirm label at 326.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "e4a896f2-ea17-4770-b8b1-d37768afe7f5",
            ConfigurationSettingType.Multilingual,
            nameof(TcdAddinMultipleFileUiFeature.UserPromptUnsavedReminderTitle),
            325)]
        [ConfigurationFeatureSettingDefaults(
            "Unsaved Results Log Dialog Title",
            "The title of the dialog reminding user to save results log.",
            "Unsaved Results Log")]
        public string UserPromptUnsavedReminderTitle { get; set; }
    }
}

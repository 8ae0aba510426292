/*
 * Declares the Policies Validation UI feature for the Tmc product. Its 18 multilingual string
 * settings supply the dialog title, the summary, the column headings, and the text and tooltips of
 * its buttons. The class attributes place it in the Tmc add-in settings group. Unlike the DIY
 * redaction and incoming classification features, it carries no LicensedFeature attribute.
 * Properties are listed alphabetically, while their setting numbers run from 10 to 180 in steps of
 * ten, each used once, with each button's text placed next to its tooltip.
 */
using System.Linq;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// This is feature number 60 within TMCAddInSettingsFeatureGroup; the other Tmc features in
    /// that group use 10, 20 and 40.
    /// </summary>
    [ConfigurationFeature("1d598215-40ed-444a-979a-b5a3feb4ed4b", "PoliciesValidationUi", "Policies Validation UI", typeof(TMCAddInSettingsFeatureGroup), 60, true)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [DataContract(Namespace = MessageNamespaces.V1.Data)]
    public class PoliciesValidationUiFeature : FeatureSummary
    {
        #region Properties
        /// <summary>
        /// Numbered 130, with its tooltip at 140, so in setting order it comes after the Return to
        /// Message pair (110, 120), even though it stands first in source.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("57c6fc1e-6f44-481d-9bfc-e895b3ba883f", ConfigurationSettingType.Multilingual, "CorrectMessageButtonText", 130)]
        [ConfigurationFeatureSettingDefaults("Correct Message Button Text", "Text displayed on the Correct Message Button", "Correct Message", false)]
        public string CorrectMessageButtonText { get; set; }

        /// <summary>
        /// The tooltip default names ignore, redact and remove as the corrections, while the button
        /// itself reads only Correct Message.
        /// </summary>
        [DataMember]

       [ConfigurationFeatureSetting("527b7cc3-1534-4561-8a39-996f9cdd969a", ConfigurationSettingType.Multilingual, "CorrectMessageButtonTooltipText", 140)]
        [ConfigurationFeatureSettingDefaults("Correct Message Button Tooltip Text", "Text displayed on the Correct Message Button Tooltip", "Ignore, Redact or Remove bad words", false)]
        public string CorrectMessageButtonTooltipText { get; set; }


        /// <summary>
        /// Numbered 30: the alert and remediation column titles (30, 40) come right after the title
        /// and summary (10, 20).
        /// </summary>
        [DataMember]

       [ConfigurationFeatureSetting("1326563e-97a4-4fa3-b8b6-7af90dffc348", ConfigurationSettingType.Multilingual, "DialogAlertColumnTitle", 30)]
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Alert Column Title", "Text used for Policies Validation Dialog Alert Column Title", "Alert", false)]
        public string DialogAlertColumnTitle { get; set; }


        /// <summary>
        /// This button's tooltip default repeats the button text "Remediate All". The Return,
        /// Select Classification and Send Anyway tooltips likewise repeat their button defaults.
        /// </summary>
        [DataMember]

     [ConfigurationFeatureSetting("4a2163a7-bfdc-46ce-b195-52fd4db40063", ConfigurationSettingType.Multilingual, "DialogRemediateAllButtonText", 70)]
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Remediate All Button Text", "Text used for Policies Validation Dialog Remediate All Button", "Remediate All", false)]
        public string DialogRemediateAllButtonText { get; set; }


        /// <summary>
        /// The tooltip is numbered 80, one step after its button text at 70.
        /// </summary>
        [DataMember]

       [ConfigurationFeatureSetting("dc21630d-01a1-4d36-aef3-3636a7a2a0fc", ConfigurationSettingType.Multilingual, "DialogRemediateAllButtonTooltipText", 80)]
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Remediate All Button Tooltip Text", "Text used for Policies Validation Dialog Remediate All Button Tooltip", "Remediate All", false)]
        public string DialogRemediateAllButtonTooltipText { get; set; }


        [DataMember]

       [ConfigurationFeatureSetting("585d5717-264c-4a38-bc1a-3dbd4432cb8d", ConfigurationSettingType.Multilingual, "DialogRemediationColumnTitle", 40)]
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Remediation Column Title", "Text used for Policies Validation Dialog Remediation Column Title", "Remediation", false)]
        public string DialogRemediationColumnTitle { get; set; }

        /// <summary>
        /// The Return to Message pair takes numbers 110 and 120, after Select Classification at 90
        /// and 100.
        /// </summary>
        [DataMember]

        [ConfigurationFeatureSetting("c96aa498-819c-450e-b956-fb7a8f428d91", ConfigurationSettingType.Multilingual, "DialogReturnButtonText", 110)]
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Return Button Text", "Text on Return to Message Button", "Return to Message", false)]
        public string DialogReturnButtonText { get; set; }


        [DataMember]

     [ConfigurationFeatureSetting("54cbbc42-089e-4d14-9fb3-8a2b0335d60c", ConfigurationSettingType.Multilingual, "DialogReturnButtonTooltipText", 120)]
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Return Button Tooltip Text", "Text used for Policies Validation Dialog Return Button Tooltip", "Return to Message", false)]
        public string DialogReturnButtonTooltipText { get; set; }


        /// <summary>
        /// Select Classification text and tooltip use 90 and 100, between Remediate All (70, 80)
        /// and Return to Message (110, 120).
        /// </summary>
        [DataMember]

       [ConfigurationFeatureSetting("9143bdb4-508d-42d9-a1be-0c29a8eb19f5", ConfigurationSettingType.Multilingual, "DialogSelectClassificationButtonText", 90)]
       [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Select Classification Button Text", "Text used for Policies Validation Dialog Select Classification Button", "Select Classification", false)]
        public string DialogSelectClassificationButtonText { get; set; }


        [DataMember]

        [ConfigurationFeatureSetting("4406cf4e-2db5-468c-b0cb-531c82d68a49", ConfigurationSettingType.Multilingual, "DialogSelectClassificationButtonTooltipText", 100)]
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Select Classification Button Tooltip Text", "Text used for Policies Validation Dialog Select Classification Button Tooltip", "Select Classification", false)]
        public string DialogSelectClassificationButtonTooltipText { get; set; }


        /// <summary>
        /// Send Anyway text and tooltip sit at 50 and 60, directly after the column titles and
        /// before Remediate All at 70.
        /// </summary>
        [DataMember]

       [ConfigurationFeatureSetting("2afbae85-aec1-4640-93ab-adedeb0ab01f", ConfigurationSettingType.Multilingual, "DialogSendAnywayButtonText", 50)]
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Send Anyway Button Text", "Text used for Policies Validation Dialog Send Anyway Button", "Send Anyway", false)]
        public string DialogSendAnywayButtonText { get; set; }


        [DataMember]

       [ConfigurationFeatureSetting("bdbc8728-513d-4d3c-988f-dafc5b616990", ConfigurationSettingType.Multilingual, "DialogSendAnywayButtonTooltipText", 60)]
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Send Anyway Button Tooltip Text", "Text used for Policies Validation Dialog Send Anyway Button Tooltip", "Send Anyway", false)]
        public string DialogSendAnywayButtonTooltipText { get; set; }


        /// <summary>
        /// This is the longest default here. As a Multilingual setting it is a single string, and
        /// the property stays null until set, because the class never applies the attribute default
        /// itself.
        /// </summary>
        [DataMember]

        [ConfigurationFeatureSetting("8aeb6da6-b19e-4226-a91b-9bc54d0ec373", ConfigurationSettingType.Multilingual, "DialogSummaryText", 20)]
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Summary Text", "Text used for Policies Validation Dialog Summary", "One or more alerts have been raised for this message. For more details, please select an item from the list below.", false)]
        public string DialogSummaryText { get; set; }


        /// <summary>
        /// Setting number 10, the lowest in this feature, even though alphabetical declaration puts
        /// it near the end.
        /// </summary>
        [DataMember]

    [ConfigurationFeatureSetting("7c458ec2-eae1-4659-9968-c6cdf96fd603", ConfigurationSettingType.Multilingual, "DialogTitle", 10)]
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Title", "Title for Policy Validation Dialog", "Policy Alerts", false)]
        public string DialogTitle { get; set; }


        /// <summary>
        /// Remove Recipients (150, 160) and Upgrade Message (170, 180) hold the highest numbers, so
        /// every number from 10 through 180 is taken by the settings here.
        /// </summary>
        [DataMember]

       [ConfigurationFeatureSetting("d20c9612-03a7-4134-94a6-63f05a424c1c", ConfigurationSettingType.Multilingual, "RemoveRecipientsButtonText", 150)]
        [ConfigurationFeatureSettingDefaults("Remove Recipients Button Text", "Text displayed on Remove Recipients Button", "Remove Recipients", false)]
        public string RemoveRecipientsButtonText { get; set; }


        /// <summary>
        /// The tooltip default says the affected recipients will be removed; the button text alone
        /// does not say which ones.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("fa597d31-f0f8-4d65-a5a6-a4556e8361ee", ConfigurationSettingType.Multilingual, "RemoveRecipientsButtonTooltipText", 160)]
        [ConfigurationFeatureSettingDefaults("Remove Recipients Button Tooltip Text", "Text displayed on Remove Recipients Button Tooltip", "Affected Recipients will be removed", false)]
        public string RemoveRecipientsButtonTooltipText { get; set; }


        /// <summary>
        /// Unlike the Remediate All and Send Anyway pairs, this button's tooltip default is a full
        /// sentence, not a copy of its text.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("c5c70bf9-5d5b-45cd-9506-aae12b68d059", ConfigurationSettingType.Multilingual, "UpgradeMessageButtonText", 170)]
        [ConfigurationFeatureSettingDefaults("Upgrade Message Button Text", "Text displayed on Upgrade Message Button", "Upgrade Message", false)]
        public string UpgradeMessageButtonText { get; set; }


        [DataMember]
        [ConfigurationFeatureSetting("2b7c5d9d-7823-43c8-92e1-5e0124422292", ConfigurationSettingType.Multilingual, "UpgradeMessageButtonTooltipText", 180)]
        [ConfigurationFeatureSettingDefaults("Upgrade Message Button Tooltip Text", "Text displayed on Upgrade Message Button Tooltip", "This will allow you to upgrade the message classification", false)]
        public string UpgradeMessageButtonTooltipText { get; set; }
        #endregion

      
    }
}

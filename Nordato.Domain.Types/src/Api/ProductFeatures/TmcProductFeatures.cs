/*
 * Declares six configuration features for the Tmc product, grouped in regions: attachment checking
 * by filename, body tag footer placement, content review and its UI texts, distribution list
 * expansion, and DIY redaction. Each is a FeatureSummary with a ConfigurationFeature attribute
 * that names a feature group and an integer. Three groups are used: TMCAddInSettingsFeatureGroup,
 * ContentReviewFeatureGroup and RedactionFeatureGroup. Each feature also carries a
 * SupportedProduct attribute for ConfigurationVersion.V1 and a DataContract. Four features carry a
 * LicensedFeature attribute; BodyTagActionSettingsFeature and DistributionListExpansionUiFeature
 * do not. Settings follow the same pattern throughout: a DataMember property tied to its setting
 * attribute through nameof, with defaults given as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Licensing;
using Nordato.Domain.Types.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    #region Attachment Checking
    /// <summary>
    /// This feature controls the behavior of the TMC Add-In to check attachments by their filenames.
    /// </summary>
    [ConfigurationFeature(
        "becd42b0-7f6d-49b0-8149-5157252f4604",
        "AttachmentCheckingByFilename",
        "Attachment Checking by Filename",
        typeof(TMCAddInSettingsFeatureGroup),
        30
        )]
    [LicensedFeature(NordatoProduct.Tmc, "3778c93b-f976-4c64-9f14-c72cd64fa21e")]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [DataContract(Namespace = Nordato.Domain.Types.Serialization.Constants.DataContracts.NordatoBaseNamespace)]
    public class AttachmentCheckingByFilenameFeature : FeatureSummary
    {
        /// <summary>
        /// The single setting of this feature, a String whose display name and description are the
        /// same phrase. The value is stored as free text, and nothing in this class parses or
        /// validates it.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "e9ffb165-fa9e-4359-aec5-5966644df3f0",
            ConfigurationSettingType.String,
            nameof(AttachmentCheckingByFilenameFeature.AttachmentNameParser),
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Attachment Name Parser",
            "Attachment Name Parser",
            "")]
        public string AttachmentNameParser { get; set; }
    }
    #endregion

    #region Body Tag Settings    

    /// <summary>
    /// This feature controls where the body tag footer is placed on message replies and forwards.
    /// </summary>
    [ConfigurationFeature(
        "f8bbb41c-797b-4bd5-9528-4b34b83a04b9",
        "BodyTagActionSettings",
        "Body Tagging Action Settings",
        typeof(TMCAddInSettingsFeatureGroup),
        53
        )]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [DataContract(Namespace = Nordato.Domain.Types.Serialization.Constants.DataContracts.NordatoBaseNamespace)]
    public class BodyTagActionSettingsFeature : FeatureSummary
    {
        /// <summary>
        /// An Enum setting: the setting attribute takes the enum type
        /// TmcAddInSettingsBodyTagFooterAtBottom before the integer. The default is the text "No"
        /// rather than an enum value, so the compiler does not check it against that type. On
        /// construction, the property holds the enum's zero value.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "2ef21a40-8dcd-4bde-aac3-1484275d5718",
            ConfigurationSettingType.Enum,
            nameof(BodyTagActionSettingsFeature.TmcBodyTagFooterOnBottom),
            typeof(TmcAddInSettingsBodyTagFooterAtBottom),
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Footer placed at bottom of message",
            "For message Replies/Forwards, choose whether the Footer goes at the very bottom of the message",
            "No")]
        public TmcAddInSettingsBodyTagFooterAtBottom TmcBodyTagFooterOnBottom { get; set; }
    }
    #endregion

    #region Content Review    
    /// <summary>
    /// This feature enables the user to perform Content Review on their message prior to sending
    /// </summary>
    [ConfigurationFeature(
        "7bc0a97f-e057-4069-8a4d-eb1ae30553b6",
        "ContentReview",
        "Content Review",
        typeof(ContentReviewFeatureGroup),
        20
        )]
    [LicensedFeature(NordatoProduct.Tmc, "37c86c36-ce85-434f-b876-cd948e17f3af")]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [DataContract(Namespace = Nordato.Domain.Types.Serialization.Constants.DataContracts.NordatoBaseNamespace)]
    public class ContentReviewFeature : FeatureSummary
    {
        /// <summary>
        /// The only setting of ContentReviewFeature. This feature and ContentReviewUiFeature share
        /// ContentReviewFeatureGroup and the same LicensedFeature identifier string, and differ in
        /// their ConfigurationFeature integers, 20 and 30. The default "true" is attribute text; a
        /// new instance holds false.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "9633101c-d092-4825-8f14-bf5517d02cb5",
            ConfigurationSettingType.Bool,
            nameof(ContentReviewFeature.EnableRedaction),
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review Enable Redaction",
            "Enable redaction during Content Review",
            "true")]
        public bool EnableRedaction { get; set; }
    }

    /// <summary>
    /// This feature exposes the UI controls for the Content Review Feature
    /// </summary>
    [ConfigurationFeature(
        "8b955586-7714-4e10-8f6a-239628b5f9d0",
        "ContentReviewUi",
        "Content Review UI",
        typeof(ContentReviewFeatureGroup),
        30
        )]
    [LicensedFeature(NordatoProduct.Tmc, "37c86c36-ce85-434f-b876-cd948e17f3af")]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [DataContract(Namespace = Nordato.Domain.Types.Serialization.Constants.DataContracts.NordatoBaseNamespace)]
    public class ContentReviewUiFeature : FeatureSummary
    {
        /// <summary>
        /// Text shown when all issues have been resolved, integer 60, after ProblemDetectedText at
        /// 50. The thirteen UI texts run from DialogTitle at 10 to CancelButtonText at 130 in steps
        /// of 10, with no gaps.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
             "f9bc11bb-f206-493c-ba53-32968d7138ae",
            ConfigurationSettingType.Multilingual,
            nameof(ContentReviewUiFeature.AllClearText),
            60)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review All Clear Text",
            "Confirmation message when all issues have been resolved",
            "No more problem text found")]
        public string AllClearText { get; set; }

        /// <summary>
        /// Has the highest integer in this feature, 130. The declaration order is alphabetical and
        /// does not follow the integers, so this property appears second.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "990f9c74-3456-4e0f-8d0b-52e3ca2349b7",
            ConfigurationSettingType.Multilingual,
            nameof(ContentReviewUiFeature.CancelButtonText),
            130)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review Cancel Button Text",
            "Cancel Button Text",
            "Cancel")]
        public string CancelButtonText { get; set; }

        /// <summary>
        /// One of the action button labels, which run Ignore 70, Redact 80, Change 90, Undo 100 and
        /// Undo All 110.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "9158e1bc-55bd-48ae-9066-56c01db80da4",
            ConfigurationSettingType.Multilingual,
            nameof(ContentReviewUiFeature.ChangeButtonText),
            90)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review Change Button Text",
            "Change Button Text",
            "Change")]
        public string ChangeButtonText { get; set; }

        /// <summary>
        /// Has the lowest integer of the UI texts, 10, followed by InstructionsText at 20.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "7d7013dd-bc0c-4842-bde0-49eea0c8bf0b",
            ConfigurationSettingType.Multilingual,
            nameof(ContentReviewUiFeature.DialogTitle),
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review Dialog Title",
            "Title of the Content Review Dialog",
            "Content Review")]
        public string DialogTitle { get; set; }

        /// <summary>
        /// Integer 70, the first of the action button labels, which come after the descriptor texts
        /// ending at 60.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "c891545d-80b7-42b8-aa1c-850e02839988",
            ConfigurationSettingType.Multilingual,
            nameof(ContentReviewUiFeature.IgnoreButtonText),
            70)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review Ignore Button Text",
            "Ignore Button Text",
            "Ignore")]
        public string IgnoreButtonText { get; set; }

        /// <summary>
        /// Instructional text at integer 20, between DialogTitle and SubjectLineText. It contains
        /// no template token.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "9890eb78-39d1-4832-bdfb-d55ac8b63c4d",
            ConfigurationSettingType.Multilingual,
            nameof(ContentReviewUiFeature.InstructionsText),
            20)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review Instructions Text",
            "Instructional text displayed in the Content Review Dialog",
            "Resolve issues by editing the subject line and message body before sending")]
        public string InstructionsText { get; set; }

        /// <summary>
        /// Uses the {{NumberOfErrors}} token and declares that name again as the fourth argument.
        /// With SubjectLineText, it is one of only two settings in this file that pass
        /// valueUsedInEditor as true, and both set allowSettingInValueToBeUsedInTemplateString to
        /// false.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "4e19c41f-0f27-44cd-bb84-ae6591a2cf4c",
            ConfigurationSettingType.Multilingual,
            nameof(ContentReviewUiFeature.MessageBodyText),
            40)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review Message Body Text",
            "Message Body Descriptor.",
            "Message Body: {{NumberOfErrors}} Items Remaining",
            "NumberOfErrors",
            valueUsedInEditor:true,
            allowSettingInValueToBeUsedInTemplateString: false)]
        public string MessageBodyText { get; set; }

        /// <summary>
        /// Descriptor text at integer 50. Unlike the subject and body texts, it carries no template
        /// token, so the defaults attribute gets only three strings.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "5083a754-5fa5-40b3-b05b-30bf34f4831c",
            ConfigurationSettingType.Multilingual,
            nameof(ContentReviewUiFeature.ProblemDetectedText),
            50)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review Problem Detected Text",
            "Problem Detected Descriptor",
            "Problem Detected:")]
        public string ProblemDetectedText { get; set; }

        /// <summary>
        /// Button label at integer 80. Nothing in these classes links this text to
        /// ContentReviewFeature.EnableRedaction, so the label keeps its value whatever that switch
        /// holds.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "65c885ab-8114-4e44-a4c9-e2db5ccfa325",
            ConfigurationSettingType.Multilingual,
            nameof(ContentReviewUiFeature.RedactButtonText),
            80)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review Redact Button Text",
            "Redact Button Text",
            "Redact")]
        public string RedactButtonText { get; set; }

        /// <summary>
        /// Send button label at integer 120, just before CancelButtonText at 130.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "f177b378-9b94-4232-b452-adb3e1b1d12c",
            ConfigurationSettingType.Multilingual,
            nameof(ContentReviewUiFeature.SendButtonText),
            120)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review Send Button Text",
            "Send Button Text",
            "Send")]
        public string SendButtonText { get; set; }

        /// <summary>
        /// Mirrors MessageBodyText, with the same {{NumberOfErrors}} token and the same named
        /// arguments, but at integer 30, one step before the body text at 40.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "faff28f9-f59d-40d8-b4b2-53f0eeec27df",
            ConfigurationSettingType.Multilingual,
            nameof(ContentReviewUiFeature.SubjectLineText),
            30)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review Subject Line Text",
            "Subject Line Descriptor.",
            "Subject Line: {{NumberOfErrors}} Items Remaining",
            "NumberOfErrors",
            valueUsedInEditor:true,
            allowSettingInValueToBeUsedInTemplateString: false)]
        public string SubjectLineText { get; set; }

        /// <summary>
        /// Integer 110. It follows UndoButtonText at 100, although alphabetical declaration puts it
        /// first.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "7fb94a70-e21c-4bfc-a145-db1bb66f8a86",
            ConfigurationSettingType.Multilingual,
            nameof(ContentReviewUiFeature.UndoAllButtonText),
            110)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review Undo All Button Text",
            "Undo All Button Text",
            "Undo All")]
        public string UndoAllButtonText { get; set; }

        /// <summary>
        /// Undo button label, integer 100, the lower of the two undo labels.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "da347f7f-d280-4a56-bc5b-aa43a4073d82",
            ConfigurationSettingType.Multilingual,
            nameof(ContentReviewUiFeature.UndoButtonText),
            100)]
        [ConfigurationFeatureSettingDefaults(
            "Content Review Undo Button Text",
            "Undo Button Text",
            "Undo")]
        public string UndoButtonText { get; set; }
    }
    #endregion

    #region Distribution List Expansion    
    /// <summary>
    /// This feature exposes the ability for the Outlook Add-In to prevent distribution lists from expanding.  
    /// </summary>
    [ConfigurationFeature(
        "309cd9aa-52d1-4bc3-aff3-af5e1dc520ac",
        "DistributionListExpansionUi",
        "Distribution List Expansion",
        typeof(TMCAddInSettingsFeatureGroup),
        50
        )]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [DataContract(Namespace = Nordato.Domain.Types.Serialization.Constants.DataContracts.NordatoBaseNamespace)]
    public class DistributionListExpansionUiFeature : FeatureSummary
    {
        /// <summary>
        /// Holds all match values as one string. Per its description, the values are separated by
        /// semicolons, so "a;b" carries two values. This class does no splitting itself. Its
        /// integer, 40, is the highest of the feature's four settings, after the switch, the
        /// attribute and the condition.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "11f203bc-6022-41b9-baf5-3028629bf465",
            ConfigurationSettingType.String,
            nameof(DistributionListExpansionUiFeature.TmcDistributionListNamesToMatch),
            40)]
        [ConfigurationFeatureSettingDefaults(
            "Value(s) to Match, seperated by semi-colons",
            "Domain or Display Name values to match, you can enter multiple values seperated by semi-colons",
            "")]
        public string TmcDistributionListNamesToMatch { get; set; }

        /// <summary>
        /// Bool switch with the default text "false", which matches the false a new instance
        /// already holds. The other three settings in this feature describe which lists the rule
        /// covers.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "4eca06d1-e9e5-4e0f-9400-c5a331787b14",
            ConfigurationSettingType.Bool,
            nameof(DistributionListExpansionUiFeature.TmcDoNotExpandDistributionListWhen),
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Do not expand distribution lists when:",
            "Turn on or off the ability to not expand specific Distribution Lists",
            "false")]
        public bool TmcDoNotExpandDistributionListWhen { get; set; }

        /// <summary>
        /// Enum setting that chooses which attribute, domain or display name, is compared, with the
        /// default text "Domain". The enum type goes to the setting attribute, and the default is a
        /// string the compiler does not check against it.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "4e503827-94ce-47ed-b56e-a51a00c3a436",
            ConfigurationSettingType.Enum,
            nameof(DistributionListExpansionUiFeature.TmcDropdownDomainDisplayname),
            typeof(TmcAddinSettingsDomainDisplayname),
            20)]
        [ConfigurationFeatureSettingDefaults(
            "Attribute to Match",
            "Do not expand Distribution Lists based on Domain or Display name",
            "Domain")]
        public TmcAddinSettingsDomainDisplayname TmcDropdownDomainDisplayname { get; set; }

        /// <summary>
        /// Enum setting that chooses the match operation between the selected attribute and the
        /// values in TmcDistributionListNamesToMatch. Its default is the text "Is".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "3d38c864-b82a-4e65-a39e-f58bc2d084bc",
            ConfigurationSettingType.Enum,
            nameof(DistributionListExpansionUiFeature.TmcDropdownIsStartswithEndswithContains),
            typeof(TmcAddinSettingsIsStartswithEndswithContains),
            30)]
        [ConfigurationFeatureSettingDefaults(
            "Condition",
            "Match operation for Domain or Display Name: Starts with, Ends with or Contains",
            "Is")]
        public TmcAddinSettingsIsStartswithEndswithContains TmcDropdownIsStartswithEndswithContains { get; set; }
    }
    #endregion

    #region DIY Redaction
    /// <summary>
    /// This feature enables the "DIY Redaction" facility within the TMC Add-In.  This enables the user to do interactive redaction on outgoing email messages.
    /// </summary>
    [ConfigurationFeature(
        "c6f7487b-8c40-477a-95a6-20366a69ae8c",
        "DiyRedaction",
        "DIY Redaction",
        typeof(RedactionFeatureGroup),
        10
        )]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [LicensedFeature(NordatoProduct.Tmc, "eb73f104-9753-475a-ac79-7d4b885efc15")]
    [DataContract(Namespace = Nordato.Domain.Types.Serialization.Constants.DataContracts.NordatoBaseNamespace)]
    public class DiyRedactionFeature : FeatureSummary
    {
        /// <summary>
        /// The only setting of DiyRedactionFeature, which is the sole feature here in
        /// RedactionFeatureGroup. Its LicensedFeature identifier differs from the one shared by the
        /// content review features. The default "true" is attribute text only.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "55a3e02d-6d11-45f8-af7d-f8004e72649c",
            ConfigurationSettingType.Bool,
            nameof(DiyRedactionFeature.EnableRedactionOnRibbon),
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Enable Redaction On Ribbon",
            "Enable Fly Out Redaction",
            "true")]
        public bool EnableRedactionOnRibbon { get; set; }
    }
    #endregion
}

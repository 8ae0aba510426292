/*
 * Defines the settings schema for Signed Trusted Labels as a single data contract. Class
 * attributes give the feature its GUID, key, display name, group, supported products and licence
 * entry. Each property pairs a value with a setting attribute (GUID, value type, key, number) and
 * a defaults attribute (display name, description, default text). The class holds no logic, only
 * values and this metadata. Every setting is multilingual text except EnableSignedTrustedLabels,
 * the one bool, whose default text False matches what a newly constructed instance holds.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;
    using System.ComponentModel.DataAnnotations;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Licensing;

    /// <summary>
    /// No DataMember here sets Order or Name, so DataContractSerializer writes these properties
    /// under their own names in alphabetical order, which is also how they are declared; renaming a
    /// property renames its serialized element. Setting numbers run from 10 to 180 in steps of 10
    /// and do not follow declaration order: EnableSignedTrustedLabels has 10, ApplyButtonText 80.
    /// InvalidFileFormatMessage's parameter list names FileExtension, and SelectButtonTooltip lists
    /// OriginalSelectButtonToolTip;SignedTrustedLabelStatus, one name per {{...}} token in each
    /// default text, so edit text and list together. The licence covers three Office products,
    /// while MasterFeature appears only as a supported product.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [ConfigurationFeature(
        "fd9d1372-503f-4c1b-a66c-94e78b33c18a",
        "SignedTrustedLabels",
        "Signed Trusted Labels", 
        typeof(TrustedLabelsFeatureGroup), 
        20, 
        true, 
        null)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [LicensedFeature(
        new NordatoProduct[] { NordatoProduct.TcoExcel, NordatoProduct.TcoPowerpoint, NordatoProduct.TcoWord }, 
        "08a8cc2b-368f-419e-a283-a6c33fb7bec6")]
    public class SignedTrustedLabelsFeature : FeatureSummary
    {
        /// <summary>
        /// Text to show on Apply Signed Trusted Labels Button
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "ebde026f-d8f0-415c-9f57-d0091a59c9dc",
            ConfigurationSettingType.Multilingual,
            "ApplyButtonText",
            80)]
        [ConfigurationFeatureSettingDefaults(
            "Apply Signed Trusted Labels Button Label",
            "Text to display on Apply Signed Trusted Labels button",
            "Apply Signed Trusted Labels...")]
        public string ApplyButtonText { get; set; }
        
        ///	<summary>
        ///	Text to be displayed to users when hovering over Apply Signed Trusted Labels button
        ///	</summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "12d6f2f3-006f-4117-a5c8-36d37fc644f3",
            ConfigurationSettingType.Multilingual,
            "ApplyButtonTooltip",
            90)]
        [ConfigurationFeatureSettingDefaults(
            "Apply Signed Trusted Labels Button ToolTip",
            "Text to be displayed to users when hovering over Apply Signed Trusted Labels button",
            "Apply Signed Trusted Labels.")]
        public string ApplyButtonTooltip { get; set; }
        
        /// <summary>
        /// Text to show on Signed Trusted Labels Certificate Details button
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "d9a343ce-ac4e-4274-8d9a-4033363f4929",
            ConfigurationSettingType.Multilingual,
            "CertificateDetailsButtonText",
            130)]
        [ConfigurationFeatureSettingDefaults(
            "Certificate Details Button Text",
            "Text displayed on Signed Trusted Labels Certificate Details button",
            "Certificate Details...")]
        public string CertificateDetailsButtonText { get; set; }
        
        /// <summary>
        /// Text to show on Signed Trusted Labels Verification Dialog Close Button
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "758752aa-348b-4b84-b26b-65e3b11bb701",
            ConfigurationSettingType.Multilingual,
            "DialogCloseButtonText",
            180)]
        [ConfigurationFeatureSettingDefaults(
            "Signed Trusted Labels Dialog Close Button Text",
            "Text displayed on Signed Trusted Labels Dialog Close button",
            "Close")]
        public string DialogCloseButtonText { get; set; }
        
        ///	<summary>
        ///	Enable/Disable Signed Trusted Labels
        ///	</summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "8e6965fd-41f2-4e65-a617-daf98fdecfed",
            ConfigurationSettingType.Bool,
            "EnableSignedTrustedLabels",
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Enable Signed Trusted Labels",
            "Enable/Disable Signed Trusted Labels",
            "False")]
        public bool EnableSignedTrustedLabels { get; set; }
        
        /// <summary>
        /// Failed to apply Signed Trusted Labels message
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "05535676-530b-4d37-b4ac-f7bdb2a4656a",
            ConfigurationSettingType.Multilingual,
            "ErrorMessage",
            50)]
        [ConfigurationFeatureSettingDefaults(
            "Apply Signed Trusted Labels Error Message",
            "Message to display when Signed Trusted Labels application failed",
            "Applying Signed Trusted Labels failed when saving the document")]
        public string ErrorMessage { get; set; }
        
        ///	<summary>
        ///	Invalid file format message
        ///	</summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "b7cb7531-dd09-42e4-8bff-eec778e5dac2",
            ConfigurationSettingType.Multilingual,
            "InvalidFileFormatMessage",
            60)]
        [ConfigurationFeatureSettingDefaults(
            "Signed Trusted Labels Invalid File Format Error",
            "Message to display when user attempted to apply Signed Trusted labels on non-supported file formats.",
            "Invalid file format for applying Signed Trusted Labels. Use {{FileExtension}} instead.", 
            "FileExtension",
            true,
            false)]
        public string InvalidFileFormatMessage { get; set; }
        
        /// <summary>
        /// Replaceable parameter appended to Select Button ToolTip when labels are invalid
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "d734f600-066f-4c9a-873c-809137ba0f66",
            ConfigurationSettingType.Multilingual,
            "InvalidStatusMessage",
            20)]
        [ConfigurationFeatureSettingDefaults(
            "Signed Trusted Labels Invalid Status",
            "Replaceable parameter appended to Select Button ToolTip when labels are invalid",
            "Invalid")]
        public string InvalidStatusMessage { get; set; }
        
        /// <summary>
        /// Message to display when there is no certificate available
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "fa61f4a3-1fbd-4a5f-b1b9-36d9a51dd054",
            ConfigurationSettingType.Multilingual,
            "MissingCertificateMessage",
            70)]
        [ConfigurationFeatureSettingDefaults(
            "Signed Trusted Labels Missing Certificate Error",
            "Message to display when there is no certificate available",
            "No certificate to use for Signed Trusted Labels")]
        public string MissingCertificateMessage { get; set; }
        
        /// <summary>
        /// Replaceable parameter appended to Select Button ToolTip when labels are missing
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "82e7d9f2-4c01-4e10-be85-a8357d4672ac",
            ConfigurationSettingType.Multilingual,
            "MissingStatusMessage",
            30)]
        [ConfigurationFeatureSettingDefaults(
            "Signed Trusted Labels Missing Status",
            "Replaceable parameter appended to Select Button ToolTip when labels are missing",
            "Missing")]
        public string MissingStatusMessage { get; set; }
        
        ///	<summary>
        ///	Title of Save As dialog
        ///	</summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "2eb30897-03db-400b-97ad-fbaa4b45b8f1",
            ConfigurationSettingType.Multilingual,
            "SaveAsDialogTitle",
            160)]
        [ConfigurationFeatureSettingDefaults(
            "\"Save As\" Dialog Title",
            "Signed Trusted Labels \"Save As\" dialog title",
            "Save As")]
        public string SaveAsDialogTitle { get; set; }
        
        /// <summary>
        /// Two-line Select Button ToolTip (Office 2007/2010 only)
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "ebe4e837-2068-4f55-a954-2854d99f12d3",
            ConfigurationSettingType.Multilingual,
            "SelectButtonTooltip",
            150)]
        [ConfigurationFeatureSettingDefaults(
            "Select Button ToolTip",
            "Two-line message displayed to users when hovering over Select button (Office 2007/2010 only).",
            "{{OriginalSelectButtonToolTip}} Signed Trusted Labels Status: {{SignedTrustedLabelStatus}}",
            "OriginalSelectButtonToolTip;SignedTrustedLabelStatus",
            true,
            false)]
        public string SelectButtonTooltip { get; set; }

        /// <summary>
        /// Text to show on Signed Trusted Labels Verification Dialog title bar
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "a0d4efcc-47df-4c00-baba-4449899f6d46",
            ConfigurationSettingType.Multilingual,
            "SignedTrustedLabelDialogTitle",
            120)]
        [ConfigurationFeatureSettingDefaults(
            "Signed Trusted Labels Dialog Caption",
            "Text displayed on Signed Trusted Labels Dialog Caption",
            "Signed Trusted Labels Verification")]
        public string SignedTrustedLabelDialogTitle { get; set; }
        
        /// <summary>
        /// Replaceable parameter appended to Select Button ToolTip when labels are valid
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "17662f44-ca9f-409d-9026-4be9660ffbed",
            ConfigurationSettingType.Multilingual,
            "ValidStatusMessage",
            110)]
        [ConfigurationFeatureSettingDefaults(
            "Signed Trusted Labels Valid Status",
            "Replaceable parameter appended to Select Button ToolTip when labels are valid",
            "Valid")]
        public string ValidStatusMessage { get; set; }
        
        ///	<summary>
        ///	Text displayed for Signed Trusted Labels Verification Details button
        ///	</summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "6098adcd-d28c-4ee0-931b-746a7a2d0b81",
            ConfigurationSettingType.Multilingual,
            "VerificationDetailsLabel",
            170)]
        [ConfigurationFeatureSettingDefaults(
            "Signed Trusted Labels Verification Details Label",
            "Text to display on Apply Signed Trusted Labels dialog",
            "Signed Trusted Labels")]
        public string VerificationDetailsLabel { get; set; }
        
        ///	<summary>
        ///	Text displayed on Signed Trusted Labels Verification Details screen
        ///	</summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "2a27a4d9-ed89-40df-8b0f-2e8c4fc93ba3",
            ConfigurationSettingType.Multilingual,
            "VerificationDetailsText",
            140)]
        [ConfigurationFeatureSettingDefaults(
            "Signed Trusted Labels Verification Details Text",
            "Text displayed on successfully verified Signed Trusted Labels",
            "The Signed Trusted Labels verified correctly.")]
        public string VerificationDetailsText { get; set; }
        
        ///	<summary>
        ///	Text to be displayed to users when hovering over Signed Trusted Labels Verification Details button
        ///	</summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "ef02ab0b-1829-4135-b81f-b10bbd4b1b0f",
            ConfigurationSettingType.Multilingual,
            "VerificationDetailsTooltip",
            100)]
        [ConfigurationFeatureSettingDefaults(
            "Signed Trusted Labels Verification Details ToolTip",
            "Text to be displayed to users when hovering over Signed Trusted Labels details button",
            "See Signed Trusted Verification Details.")]
        public string VerificationDetailsTooltip { get; set; }
        
        /// <summary>
        /// Warning dialog text when applying Signed Trusted Labels (Office Only)
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "aefe8a30-144e-449a-91db-3c6cf7bc346c",
            ConfigurationSettingType.Multilingual,
            "WarningDialogText",
            40)]
        [ConfigurationFeatureSettingDefaults(
            "Apply Signed Trusted Labels Warning Dialog",
            "Warning to display after user selected to apply Signed Trusted Labels",
            "Microsoft Office® needs to close the document to apply a Signed Trusted Label. Would you like to proceed?")]
        public string WarningDialogText { get; set; }
    }
}

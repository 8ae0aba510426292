/*
 * Declares the Trusted Labels verification settings: a mode switch, a warn-on-open flag, and the
 * multilingual messages shown when the labels' signature does not match or is absent. It shares
 * TrustedLabelsFeatureGroup with SignedTrustedLabelsFeature, taking 10 where that class takes 20.
 * Unlike that class, it includes Tmc among both its supported and its licensed products. Both
 * message defaults contain a line-break tag inside the text, so the stored strings carry markup.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using Licensing;

    /// <summary>
    /// No DataMember sets Order, so DataContractSerializer emits InvalidMessage, MissingMessage,
    /// UseTrustedLabels and WarnOnOpen alphabetically. The setting numbers instead put
    /// UseTrustedLabels (10) and WarnOnOpen (20) ahead of the messages (30, 40).
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [ConfigurationFeature(
        "9b568fef-b574-427e-a24c-2d9e6354a536",
        "TrustedLabels",
        "Trusted Labels",
        typeof(TrustedLabelsFeatureGroup),
        10,
        true,
        null)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [LicensedFeature(
        new NordatoProduct[] { NordatoProduct.TcoExcel, NordatoProduct.TcoPowerpoint, NordatoProduct.TcoWord, NordatoProduct.Tmc },
        "2c71d9b8-b066-4bfd-96a2-b5afca7d776b")]
    public class TrustedLabelsFeature : FeatureSummary
    {
        /// <summary>
        /// Message displayed when the Trusted Labels signature does not match
        /// the classification labels.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "3c8e8c4f-e762-49a8-8850-a18b0839f270",
            ConfigurationSettingType.Multilingual,
            "InvalidMessage", 
            30)]
        [ConfigurationFeatureSettingDefaults(
            "Invalid Trusted Labels Message",
            "Message displayed when Trusted Labels signature does not match current classification",
            "Classification labels cannot be verified.<br>Please contact the original author to verify classification.")]
        public string InvalidMessage { get; set; }

        /// <summary>
        ///     Message displayed when the Trusted Labels signature is not found.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "36965ee2-4087-431a-9e53-9b8f96ba5c58", 
            ConfigurationSettingType.Multilingual, 
            "MissingMessage", 
            40)]
        [ConfigurationFeatureSettingDefaults(
            "Missing Trusted Labels Message",
            "Trusted Labels signature not found",
            "The information to verify the classification labels is missing.<br>Please contact the original author to verify classification.")]
        public string MissingMessage { get; set; }

        // Enum setting that passes typeof(TrustedLabelsSetting), so the default text Disabled is
        // tied to that enum. The property itself starts at the enum's zero value on construction,
        // which need not be Disabled.
        [DataMember]
        [ConfigurationFeatureSetting(
            "e5165ad6-6be7-4108-8d46-02cf1917e887", 
            ConfigurationSettingType.Enum, 
            "UseTrustedLabels", 
            typeof(TrustedLabelsSetting), 
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Use Trusted Labels",
            "Enable/Disable Trusted Labels validation",
            "Disabled")]
        public TrustedLabelsSetting UseTrustedLabels { get; set; }

        // Bool whose default text false matches a new instance. Its display name says the warning
        // applies when Trusted Labels are missing.
        [DataMember]
        [ConfigurationFeatureSetting(
            "2b248e59-7543-4533-b0df-d7c1c6c925de", 
            ConfigurationSettingType.Bool, 
            "WarnOnOpen", 
            20)]
        [ConfigurationFeatureSettingDefaults(
            "Warn on Open if Missing",
            "Enable/disable Warning on Open if Trusted Labels missing",
            "false")]
        public bool WarnOnOpen { get; set; }
    }
}

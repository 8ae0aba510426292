/*
 * Declares the settings for the Delete Portion Mark command, namely its button text, a switch for
 * a confirmation prompt and that prompt's wording, as a data-contract class in
 * PortionMarkingFeatureGroup. It is supported and licensed for TcoPowerpoint and TcoWord.
 * MasterFeature is listed as supported only.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Licensing;

    [ConfigurationFeature("eb9a4825-3e49-463d-9f36-30083672e4c1", "PortionMarkingDelete", "Delete Portion Mark", typeof(PortionMarkingFeatureGroup), 30, true)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [LicensedFeature(new[] { NordatoProduct.TcoPowerpoint, NordatoProduct.TcoWord }, "90d483f4-fa66-47bf-81c0-463ca4178fc3")]
    [DataContract(Namespace = "http://classification.example/ent/ws/1/d/data")]
    public class PortionMarkingDeleteFeature : FeatureSummary
    {
        [ConfigurationFeatureSettingDefaults("Button Text", "Set the Delete button label", "Delete Portion Mark")]
        [ConfigurationFeatureSetting("ff5ee5e2-de29-4ba7-813a-d284e5ecf3cb", ConfigurationSettingType.Multilingual, "ButtonText", 10)]
        [DataMember]
        public string ButtonText
        {
            get;
            set;
        }

        [ConfigurationFeatureSettingDefaults("Button Tip", "Set the Delete button tooltip", "Delete Portion Mark")]
        [ConfigurationFeatureSetting("d9dacb35-6e77-4e1e-b493-ffa18a5796f0", ConfigurationSettingType.Multilingual, "ButtonToolTip", 20)]
        [DataMember]
        public string ButtonToolTip
        {
            get;
            set;
        }

        // The default is the text "true", but a bool auto-property starts as false on a new
        // instance, so the two disagree until other code applies the default.
        [ConfigurationFeatureSettingDefaults("Enable Prompt", "Enable/Disable prompt when deleting Portion Mark", "true")]
        [ConfigurationFeatureSetting("71157a9b-70f0-4161-899b-3aed9bb2a92c", ConfigurationSettingType.Bool, "EnablePrompt", 30)]
        [DataMember]
        public bool EnablePrompt
        {
            get;
            set;
        }

        // The setting key and the property name are both WarningText. The property name is what
        // gets serialized, while the key is only an attribute argument, so a rename has to update
        // both for them to stay aligned.
        [ConfigurationFeatureSettingDefaults("Warning Text", "Warning text for Portion Mark delete", "Delete Portion Mark?")]
        [ConfigurationFeatureSetting("e7158499-56ba-4110-bce4-1381767ff3dc", ConfigurationSettingType.Multilingual, "WarningText", 40)]
        [DataMember]
        public string WarningText
        {
            get;
            set;
        }
    }
}

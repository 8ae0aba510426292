/*
 * Declares the Multilingual text for the Add Portion Mark command's button, tooltip and selection
 * dialog as a data-contract class in PortionMarkingFeatureGroup. Each value is a plain
 * auto-property, and its identifier, type, key and default sit only in the attributes. The
 * LicensedFeature list repeats the supported products except MasterFeature.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Licensing;

    /// <summary>
    /// Unlike the delete and edit features, this one lists Tmc as both a supported and a licensed
    /// product.
    /// </summary>
    [ConfigurationFeature("8c2c121a-fc99-45cc-97e0-b73d843e74a3", "PortionMarkingAdd", "Add Portion Mark", typeof(PortionMarkingFeatureGroup), 20, true)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [LicensedFeature(new[] { NordatoProduct.TcoPowerpoint, NordatoProduct.TcoWord, NordatoProduct.Tmc }, "90d483f4-fa66-47bf-81c0-463ca4178fc3")]
    [DataContract(Namespace = "http://classification.example/ent/ws/1/d/data")]
    public class PortionMarkingAddFeature : FeatureSummary
    {
        [ConfigurationFeatureSettingDefaults("Portion Mark Button Text", "Text displayed on Add Portion Mark Button", "Add Portion Mark")]
        [ConfigurationFeatureSetting("8eae49ac-f272-4c30-83ec-d7beaf513eca", ConfigurationSettingType.Multilingual, "ButtonText", 10)]
        [DataMember]
        public string ButtonText
        {
            get;
            set;
        }

        // The tooltip text and tooltip title default to the same words as the button text, but
        // they are separate settings, so changing one default leaves the others as they are.
        [ConfigurationFeatureSettingDefaults("Portion Mark Button Tooltip Text", "Text displayed on Add Portion Mark Button Tooltip Text", "Add Portion Mark")]
        [ConfigurationFeatureSetting("1c0b0066-5d1c-4641-9a07-8b8dacf3a28d", ConfigurationSettingType.Multilingual, "ButtonTooltipText", 30)]
        [DataMember]
        public string ButtonTooltipText
        {
            get;
            set;
        }

        [ConfigurationFeatureSettingDefaults("Portion Mark Button Tooltip Title", "Text displayed on Add Portion Mark Button Tooltip Title", "Add Portion Mark")]
        [ConfigurationFeatureSetting("f53cca84-0bde-4818-bee5-2a3e55923112", ConfigurationSettingType.Multilingual, "ButtonTooltipTitle", 20)]
        [DataMember]
        public string ButtonTooltipTitle
        {
            get;
            set;
        }

        // DialogText and DialogTitle have the same defaults as the matching properties on
        // PortionMarkingEditFeature, but they are stored separately, so each command's dialog can
        // be worded on its own.
        [ConfigurationFeatureSettingDefaults("Dialog Text", "Set the dialog text", "Please select Portion Mark")]
        [ConfigurationFeatureSetting("72c1cc85-ac8b-4d62-95c0-e797737fd862", ConfigurationSettingType.Multilingual, "DialogText", 50)]
        [DataMember]
        public string DialogText
        {
            get;
            set;
        }

        [ConfigurationFeatureSettingDefaults("Dialog Title", "Set the dialog title", "Portion Marking")]
        [ConfigurationFeatureSetting("e908d964-ae69-4584-b50c-cecd04d17f37", ConfigurationSettingType.Multilingual, "DialogTitle", 40)]
        [DataMember]
        public string DialogTitle
        {
            get;
            set;
        }
    }
}

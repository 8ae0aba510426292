/*
 * Declares the Multilingual text for the Edit Portion Mark command's button, tooltip and selection
 * dialog as a data-contract class in PortionMarkingFeatureGroup. Its products and licensing match
 * the delete feature: TcoPowerpoint and TcoWord, with MasterFeature listed as supported only.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Licensing;

    [ConfigurationFeature("ec72a4a4-aff0-4000-b15f-369abca7a459", "PortionMarkingEdit", "Edit Portion Mark", typeof(PortionMarkingFeatureGroup), 40, true)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [LicensedFeature(new[] { NordatoProduct.TcoPowerpoint, NordatoProduct.TcoWord }, "90d483f4-fa66-47bf-81c0-463ca4178fc3")]
    [DataContract(Namespace = "http://classification.example/ent/ws/1/d/data")]
    public class PortionMarkingEditFeature : FeatureSummary
    {
        // Each setting's key argument matches its property name, and the property name is also the
        // serialized DataMember name, so a rename must change both to keep them aligned.
        [ConfigurationFeatureSettingDefaults("Button Text", "Set the Edit button label", "Edit Portion Mark")]
        [ConfigurationFeatureSetting("484306ff-acbc-42bf-8011-ee9ac4877b3f", ConfigurationSettingType.Multilingual, "ButtonText", 10)]
        [DataMember]
        public string ButtonText
        {
            get;
            set;
        }

        [ConfigurationFeatureSettingDefaults("Button Tip", "Set the Edit button tooltip", "Edit Portion Mark")]
        [ConfigurationFeatureSetting("6528092e-ddec-4a73-bac0-b6b95c384318", ConfigurationSettingType.Multilingual, "ButtonToolTip", 20)]
        [DataMember]
        public string ButtonToolTip
        {
            get;
            set;
        }

        // The dialog defaults repeat those of PortionMarkingAddFeature word for word, but they
        // live in separate settings with their own identifiers.
        [ConfigurationFeatureSettingDefaults("Dialog Text", "Set the dialog text", "Please select Portion Mark")]
        [ConfigurationFeatureSetting("5412faa7-1ff7-4706-a3ef-dad7e3a4167d", ConfigurationSettingType.Multilingual, "DialogText", 40)]
        [DataMember]
        public string DialogText
        {
            get;
            set;
        }

        // Strings start as null on a new instance, and the default text exists only in the
        // attribute.
        [ConfigurationFeatureSettingDefaults("Dialog Title", "Set the dialog title", "Portion Marking")]
        [ConfigurationFeatureSetting("98d1687a-9d29-4440-8ed7-c4dfd925254c", ConfigurationSettingType.Multilingual, "DialogTitle", 30)]
        [DataMember]
        public string DialogTitle
        {
            get;
            set;
        }
    }
}

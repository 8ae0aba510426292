/*
 * Declares a single bool switch that, according to its description, turns off standard
 * portion-mark insertion and classification impact so that portion-marking events and actions can
 * drive marking instead. The class only holds the value for serialization. It belongs to
 * PortionMarkingFeatureGroup and is supported and licensed for TcoPowerpoint and TcoWord.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Licensing;

    [ConfigurationFeature("b3601131-bb77-40fe-ac72-188f5d38301a", "PortionMarkingPolicies", "Portion Marking Policies", typeof(PortionMarkingFeatureGroup), 15, true)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [LicensedFeature(new[] { NordatoProduct.TcoPowerpoint, NordatoProduct.TcoWord }, "90d483f4-fa66-47bf-81c0-463ca4178fc3")]
    [DataContract(Namespace = "http://classification.example/ent/ws/1/d/data")]
    public class PortionMarkingPoliciesFeature : FeatureSummary
    {
        // The default text "false" agrees with the value the bool starts with on a new instance.
        [ConfigurationFeatureSettingDefaults("Use only Portion Marking Policies", "Disables standard Portion Mark insertion and classification impact so that Portion Marking events and actions can be used for more complex Portion Marking behavior", "false")]
        [ConfigurationFeatureSetting("1ae24596-31b5-4c39-9533-6ad2275c505f", ConfigurationSettingType.Bool, "UsePortionMarkingPolicies", 10)]
        [DataMember]
        public bool UsePortionMarkingPolicies
        {
            get;
            set;
        }
    }
}

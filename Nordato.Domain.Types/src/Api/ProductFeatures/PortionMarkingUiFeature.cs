namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Licensing;

    /// <summary>
    /// Feature to control some of the UI messaging displayed when managing portion markings.
    /// </summary>
    [ConfigurationFeature("70af8b32-0a65-49f1-9e5b-007d969bf301", "PortionMarkingUi", "Upgrade Messages", typeof(PortionMarkingFeatureGroup), 50, true)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [LicensedFeature(new[] { NordatoProduct.Tmc, NordatoProduct.TcoWord, NordatoProduct.TcoPowerpoint }, "90d483f4-fa66-47bf-81c0-463ca4178fc3")]
    [DataContract(Namespace = "http://classification.example/ent/ws/1/d/data")]
    public class PortionMarkingUiFeature : FeatureSummary
    {
        /// <summary>
        /// Gets or sets the message to display when a portion mark cannot be applied and prevent the upgrade flag,
        /// typically displayed by apps when a portion is not available.
        /// </summary>
        /// <value>The message.</value>
        [ConfigurationFeatureSettingDefaults("Upgrade Prevent Message", "The message displayed if the Portion Mark cannot be applied because upgrading the overall classification is prevented by the Schema Upgrade Values", "This portion mark cannot be added because it exceeds the top level classification")]
        [ConfigurationFeatureSetting("500b1a05-5d24-4860-90cf-3c11c3d333a0", ConfigurationSettingType.Multilingual, "UpgradePreventMessage", 30)]
        [DataMember]
        public string UpgradePreventMessage
        {
            // Shown when the Schema Upgrade Values block an upgrade of the overall classification.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the message to display when a portion mark has been applied and can be upgrade but will warn,
        /// typically displayed by apps when a portion is not available.
        /// </summary>
        /// <value>The message.</value>
        [ConfigurationFeatureSettingDefaults("Upgrade Warning Message", "The message displayed if a warning is presented due to the Portion Mark upgrading the overall classification", "Adding this Portion Mark will upgrade the classification. Are you sure you want to do this?")]
        [ConfigurationFeatureSetting("17c5c427-edc6-4b72-8081-697d6cc78a74", ConfigurationSettingType.Multilingual, "UpgradeWarningMessage", 20)]
        [DataMember]
        public string UpgradeWarningMessage
        {
            // A question is expected here since the user confirms the upgrade.
            get;
            set;
        }
    }
}

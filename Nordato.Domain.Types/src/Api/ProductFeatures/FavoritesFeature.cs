using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>Favorite Feature Settings.
    /// </summary>
    [ConfigurationFeature("3a92a902-f526-4fe9-bf44-8d6f9377d5ff",
                              "Favorites",
                              "Favorites",
                              typeof(FavoritesFeatureGroup),
                              10)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tcd, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [LicensedFeature(new[] { NordatoProduct.TcoExcel, NordatoProduct.TcoPowerpoint, NordatoProduct.TcoWord, NordatoProduct.Tcd, NordatoProduct.Tmc }, "7e538435-c253-49e1-9e96-4a31f459b21e")]

    [DataContract(Namespace = DataContracts.DataNamespace)]
    public class FavoritesFeature : FeatureSummary
    {
        /// <summary>
        /// Favorites enabled
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("b11e0547-d9c6-4ffc-ba6c-185a96d2f450",
                                  ConfigurationSettingType.Bool,
                                  "IsEnabled",
                                  10)]
        [ConfigurationFeatureSettingDefaults("Is Enabled","Enable ribbon based Favorites ", "true")]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Task pane enabled
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("12b82d8b-62b2-458e-90e7-817bc8a31b6c",
                                  ConfigurationSettingType.Bool,
                                  "TaskPaneEnabled",
                                  20)]
        [ConfigurationFeatureSettingDefaults("Enable Favorites Task Pane","Allow the use of the Favorites Task Pane", "false")]
        public bool TaskPaneEnabled { get; set; }

        /// <summary>
        /// Task pane  Advanced Selection Button enabled
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("834dec6b-bb99-4fa8-b2ff-befcbd1cd332",
                                  ConfigurationSettingType.Bool,
                                  "TaskPaneShowAdvancedSelectionButton",
                                  30)]
        [ConfigurationFeatureSettingDefaults("Enable Advanced Selection Button on Favorites Task Pane","Show the Advanced Selection Button on the Favorites Task Pane", "false")]
        public bool TaskPaneShowAdvancedSelectionButton { get; set; }
    }
}

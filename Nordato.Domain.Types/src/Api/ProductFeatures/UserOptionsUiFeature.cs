/*
 * Declares the two multilingual strings for the user settings dialog, its title and its close
 * button text, for Tmc and the Office add-in products.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;
    using System.ComponentModel.DataAnnotations;
    using Nordato.Domain.Types;

    /// <summary>
    /// Second feature (20) in UserSettingsFeatureGroup. Its setting numbers put DialogTitle (10)
    /// before CloseButtonText (20), while serialization without Order writes CloseButtonText first
    /// alphabetically. The string properties start null on construction; the defaults User Settings
    /// and Close live only in the attributes.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [ConfigurationFeature(
        "98bb515f-4835-49f6-8687-c30ce0a8b3f0",
        "UserOptionsUi",
        "User Options UI",
        typeof(UserSettingsFeatureGroup),
        20,
        true, 
        null)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    public class UserOptionsUiFeature : FeatureSummary
    {
        ///<summary>
        ///Text displayed on User Settings Close Button
        ///</summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "3d684e9e-4b62-4b0a-b6f2-34016ffbab25",
            ConfigurationSettingType.Multilingual, 
            "CloseButtonText",
            20)]
        [ConfigurationFeatureSettingDefaults(
            "User Settings Close Button Text",
            "Text displayed on Close Button",
            "Close")]
        public string CloseButtonText { get; set; }

        ///<summary>
        ///Text displayed on User Settings Dialog window
        ///</summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "ddfc8354-5396-4c60-886a-d858af169db2",
            ConfigurationSettingType.Multilingual, 
            "DialogTitle",
            10)]
        [ConfigurationFeatureSettingDefaults(
            "User Settings Dialog Title",
            "Text displayed on User Settings Dialog",
            "User Settings")]
        public string DialogTitle { get; set; }
    }
}

/*
 * Declares the on/off switch and the splash-screen switch for the Classification for Office add-in
 * in Excel, PowerPoint and Word, plus the master feature entry.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;
    using System.ComponentModel.DataAnnotations;
    using Nordato.Domain.Types;

    /// <summary>
    /// Both settings have the text true in their defaults attributes, but that attribute does not
    /// assign the property. An instance created with new has IsEnabled and ShowSplashScreen false
    /// until the configured or default value is copied in. The two settings carry the numbers 10
    /// and 40.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [ConfigurationFeature(
        "baaf50ee-1224-4cb5-8c76-21e9610df3f6",
        "TcoAddinSettings",
        "$res:CompanyName$ Classification for Office Add-in Settings",
        typeof(TCOAddInSettingsFeatureGroup),
        10,
        true,
        null)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    public class TcoAddinSettingsFeature : FeatureSummary
    {
        /// <summary>
        /// Enable/Disable TCO
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "b1e33e6b-53b8-41e6-afc1-7017bdb85f66",
            ConfigurationSettingType.Bool,
            "IsEnabled",
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Is Enabled",
            "Enable/disable Classification for Office",
            "true")]
        public bool IsEnabled { get; set; }
        
        /// <summary>
        /// Show/Hide splash screen at start up
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "9eadc194-796b-4971-94b6-7013b167165f",
            ConfigurationSettingType.Bool,
            "ShowSplashScreen",
            40)]
        [ConfigurationFeatureSettingDefaults(
            "Show Splash Screen",
            "Show/hide splash screen when application starts",
            "true")]
        public bool ShowSplashScreen { get; set; }
    }
}

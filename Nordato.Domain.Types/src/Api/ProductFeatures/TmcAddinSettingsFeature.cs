/*
 * Declares the main Tmc add-in settings feature, number 10 in TMCAddInSettingsFeatureGroup. Its
 * six Bool settings switch the add-in on or off, show the splash screen, enable calendar and task
 * support, limit review to the standard message form, and force selection on save. Defaults are
 * given as the strings "true" or "false", while the C# properties start false on a new instance.
 */
using System.Linq;
using System.Threading.Tasks;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;


namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// The display name keeps a $res:CompanyName$ token inline; this class does not substitute it.
    /// </summary>
    [ConfigurationFeature("f43317dc-80f7-4b3c-8fb4-4b95e0431de6", "TmcAddinSettings", "$res:CompanyName$ Message Classification Add-in Settings", typeof(TMCAddInSettingsFeatureGroup), 10, true)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [DataContract(Namespace = MessageNamespaces.V1.Data)]
    public class TmcAddinSettingsFeature : FeatureSummary
    {
        #region Properties
        /// <summary>
        /// The default "true" differs from a bool's own default of false. An instance built in
        /// code, or deserialized without this member, therefore reports false rather than the
        /// declared default.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("48825a4b-1793-4e4a-82d5-4f20e513652b", ConfigurationSettingType.Bool, "EnableCalendarSupport", 40)]
        [ConfigurationFeatureSettingDefaults("Enable Calendar Support", "Enable/disable support for Outlook Calendar events", "true", false)]
        public bool EnableCalendarSupport { get; set; }


        [DataMember]

        [ConfigurationFeatureSetting("5dcae7f6-5faf-409b-ba9f-1dc2c7b93b5f", ConfigurationSettingType.Bool, "EnableTaskItemSupport", 50)]
        [ConfigurationFeatureSettingDefaults("Enable Task Item Support", "Enable/disable support for Outlook Tasks events", "true", false)]
        public bool EnableTaskItemSupport { get; set; }

        /// <summary>
        /// By its description, the false default forces selection on send only, so true also forces
        /// it on save.
        /// </summary>
        [DataMember]

     [ConfigurationFeatureSetting("467ad4ad-8abe-4d51-9bc8-b902c107c0b2", ConfigurationSettingType.Bool, "ForceSelectOnSave", 70)]
        [ConfigurationFeatureSettingDefaults("Force Select On Save", "When set to no, forces selection on send only", "false", false)]
        public bool ForceSelectOnSave { get; set; }


        /// <summary>
        /// IsEnabled is setting number 10, ahead of ShowSplashScreen at 20, even though
        /// declarations are alphabetical.
        /// </summary>
        [DataMember]

    [ConfigurationFeatureSetting("f447ed97-65a6-42b7-8b37-3d59e4f0ce9d", ConfigurationSettingType.Bool, "IsEnabled", 10)]
        [ConfigurationFeatureSettingDefaults("Is Enabled", "Enable/disable Message Classification", "true", false)]
        public bool IsEnabled { get; set; }


        [DataMember]
        [ConfigurationFeatureSetting("51e1758b-3d2b-40ef-a061-ed2ad762e8b2", ConfigurationSettingType.Bool, "ShowSplashScreen", 20)]
        [ConfigurationFeatureSettingDefaults("Show Splash Screen", "Show/hide the product splash screen when Outlook is launched", "true", false)]
        public bool ShowSplashScreen { get; set; }


        [DataMember]
        [ConfigurationFeatureSetting("c2ab5e9a-0aaa-4211-97b4-a0272cf3385a", ConfigurationSettingType.Bool, "StandardMessageFormOnly", 60)]
        [ConfigurationFeatureSettingDefaults("Standard Message Form Only", "Instructs Outlook to only review messages using the specified standard message form template from Outlook", "false", false)]
        public bool StandardMessageFormOnly { get; set; }

        #endregion

 
    }
}

/*
 * Declares the user opt-in settings for optional policies: the default opt-in choice, whether
 * users may change it, and the multilingual label for the option. It sits first (10) in
 * UserSettingsFeatureGroup, ahead of UserOptionsUiFeature (20) and UserPromptsUiFeature (30).
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;
    using System.ComponentModel.DataAnnotations;
    using Nordato.Domain.Types;

    /// <summary>
    /// Both bool defaults are the text false, the same as a new instance, so both flags stay off
    /// unless configured. Setting numbers put OptInSetting (10) before AllowToChangeSetting (20)
    /// and the option text (30). For the first two, that is the reverse of the alphabetical order
    /// in which they are serialized.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [ConfigurationFeature(
        "51b73d70-241f-4c5a-bf31-c6c26871c8ea",
        "UserOptions",
        "User Options", 
        typeof(UserSettingsFeatureGroup), 
        10,
        true,
        null)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    public class UserOptionsFeature : FeatureSummary
    {
        ///<summary>
        ///Property that determines whether the dialog will be visible or not
        ///</summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "26e056cd-086b-4f69-b870-06762d5821b3",
            ConfigurationSettingType.Bool,
            "AllowToChangeSetting",
            20)]
        [ConfigurationFeatureSettingDefaults(
            "Allow user to change setting",
            "Property that determines whether the dialog will be visible or not",
            "false")]
        public bool AllowToChangeSetting { get; set; }

        ///<summary>
        ///Bool setting describing default option selection
        ///</summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "3dcc0e12-268a-4170-8b21-29199fad073c",
            ConfigurationSettingType.Bool,
            "OptInSetting",
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Default Opt-In setting",
            "Default setting for opting-in to optional policies",
            "false")]
        public bool OptInSetting { get; set; }
        
        ///<summary>
        ///Text to be displayed for UserOpts Option
        ///</summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "ba3e1956-9812-4a0a-a1d5-ad37d9138d59",
            ConfigurationSettingType.Multilingual,
            "UserOptInOptionText",
            30)]
        [ConfigurationFeatureSettingDefaults(
            "User Opt-In Option Text",
            "Text displayed for user property option to opt-in ",
            "Use optional policies")]
        public string UserOptInOptionText { get; set; }
    }
}

/*
 * Declares the core portion-marking settings as a data-contract class in
 * PortionMarkingFeatureGroup: two bool switches, a free-form format string and two enum choices.
 * The enum defaults are written as text in the attributes, not as enum values. The class is
 * supported and licensed for Tmc, TcoPowerpoint and TcoWord, with MasterFeature listed as
 * supported only.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Licensing;

    [ConfigurationFeature("f2d984e0-bf71-4089-8475-73ce20a6d4b5", "PortionMarking", "Portion Marking", typeof(PortionMarkingFeatureGroup), 10, true)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [LicensedFeature(new[] { NordatoProduct.Tmc, NordatoProduct.TcoPowerpoint, NordatoProduct.TcoWord }, "90d483f4-fa66-47bf-81c0-463ca4178fc3")]
    [DataContract(Namespace = "http://classification.example/ent/ws/1/d/data")]
    public class PortionMarkingFeature : FeatureSummary
    {
        // The key EnablePortionMarkingObligations is worded differently from the "Impose Upgrade
        // messages" label, so code that looks the setting up by key must use this key, not the
        // label.
        [ConfigurationFeatureSettingDefaults("Impose Upgrade messages", "Warns or prevents user from creating portion marks based on enabled Schema Value Upgrade Messages", "true")]
        [ConfigurationFeatureSetting("34e192c5-dd30-4d3b-be8b-f50bb10f3df5", ConfigurationSettingType.Bool, "EnablePortionMarkingObligations", 20)]
        [DataMember]
        public bool EnablePortionMarkingObligations
        {
            get;
            set;
        }

        // The default "Parentheses" is a string, not a PortionMarkingEnclosingBracket value, so
        // the compiler does not check it against that enum, even though the attribute passes the
        // enum type.
        [ConfigurationFeatureSettingDefaults("Enclosing Brackets", "Select an enclosing bracket", "Parentheses")]
        [ConfigurationFeatureSetting("b4d9f2db-d5dd-4faa-b26a-86bae0130995", ConfigurationSettingType.Enum, "EnclosingBrackets", typeof(PortionMarkingEnclosingBracket), 40)]
        [DataMember]
        public PortionMarkingEnclosingBracket EnclosingBrackets
        {
            get;
            set;
        }

        // The default "false" matches the value a new instance's bool starts with.
        [ConfigurationFeatureSettingDefaults("Enable Portion Marking", "Enable/disable Portion Marking", "false")]
        [ConfigurationFeatureSetting("0cd510fe-6381-4b4f-b8db-f71f72d67b53", ConfigurationSettingType.Bool, "IsEnabled", 10)]
        [DataMember]
        public bool IsEnabled
        {
            get;
            set;
        }

        // Its description says this text is used only when portion marking policies are not in
        // use, which ties it to UsePortionMarkingPolicies on PortionMarkingPoliciesFeature. This
        // class does not check that link.
        [ConfigurationFeatureSettingDefaults("Portion Mark Formatting", "Enter field codes, modifiers and text to format Portion Marks as desired. This is used only if not using Portion Marking Policies", "")]
        [ConfigurationFeatureSetting("de2e3ee2-4f54-42eb-93a8-81d10ba18bc8", ConfigurationSettingType.String, "PortionMarkingString", 30)]
        [DataMember]
        public string PortionMarkingString
        {
            get;
            set;
        }

        // As with the brackets, "Pre" is text with no compile-time link to PortionMarkingPosition.
        [ConfigurationFeatureSettingDefaults("Position", "Select the portion marking position", "Pre")]
        [ConfigurationFeatureSetting("a0a7d1e7-c163-470a-85ea-d80ac11971b0", ConfigurationSettingType.Enum, "Position", typeof(PortionMarkingPosition), 50)]
        [DataMember]
        public PortionMarkingPosition Position
        {
            get;
            set;
        }
    }
}

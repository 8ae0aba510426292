/*
 * Declares the always-on metadata-handler feature for Tmc, the three Tco products and
 * MasterFeature, covering compatibility with version 3 metadata. It holds an enum switch, the
 * global property root string, a bool that exempts that root from schema mapping, and the
 * separator for multi-select values. It sits in MetadataHandlersFeatureGroup at position 10, ahead
 * of AgimoMetadataHandlersFeature at 30.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [ConfigurationFeature("d7e9f404-5b6c-4462-9f99-6508ad3a54fe", "AddinMetadataHandlers", "Metadata Handlers",
    typeof(MetadataHandlersFeatureGroup), 10, isAlwaysOn: true)]
    [SupportedProduct(NordatoProduct.Tmc)]
    [SupportedProduct(NordatoProduct.TcoExcel)]
    [SupportedProduct(NordatoProduct.TcoWord)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint)]
    [SupportedProduct(NordatoProduct.MasterFeature)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class AddinMetadataHandlersFeature : FeatureSummary
    {

        /// <summary>
        /// Declared first, although its trailing number is 30; the numbers in this class run 10,
        /// 20, 21, 30, in a different sequence from the declarations. Like every default in these
        /// files, the bool's default is written as a string, here "false".
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("e1e58a34-fd0c-44a7-9087-63c74cde23c2",
        ConfigurationSettingType.Bool,
        "V3PropertyNameIsEquivalent",
        30)]
        [ConfigurationFeatureSettingDefaults("Do not use Schema Mapping for metadata with this 'Property Name' (all others require Schema Mapping)",
        "Where unknown Property Names are involved, the incoming data's property name is used as it's namespace and is ignored unless schema mapping is set up",
        "false",
        false)]
        public bool V3PropertyNameIsEquivalent { get; set; }


        /// <summary>
        /// Enum settings name their enum type as an extra attribute argument between the setting
        /// name and the number, and the default "Off" is given as text rather than as an enum
        /// value.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("c0cb31e8-0982-4feb-a1ec-617ea8250e7a",
            ConfigurationSettingType.Enum,
            "V3MetadataSupport",
            typeof(TmcAddinMetadataOffReadWrite),
            10)]
        [ConfigurationFeatureSettingDefaults("Version 3 Metadata",
            "Backwards compatibility support for version 3.x X-Headers",
            "Off",
            false)]
        public TmcAddinMetadataOffReadWrite V3MetadataSupport { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting("544fd691-a6cc-4034-a5fe-e333dcb56cf3",
        ConfigurationSettingType.String,
        "V3PropertyRoot",
        20)]
        [ConfigurationFeatureSettingDefaults("Version 3 'Property Name'",
        "The Global 'Property Name' setting from your 3.5 TL file",
        "",
        false)]
        public string V3PropertyRoot { get; set; }

        /// <summary>
        /// This is a plain String setting, so any separator text is accepted as configured; nothing
        /// in this class checks its length or content.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("680c79c4-8ba5-458a-92ca-2adef5ccd73a",
            ConfigurationSettingType.String,
            "V3MultiSelectTokenSeparator",
            21)]
        [ConfigurationFeatureSettingDefaults("Version 3 'Multi-Select Token Separator'",
            "Backwards compatibility for the customizable token separator for v3 multi-select properties. " +
            "If set to comma, then commas in schema values won't behave as expected.",
            ";",
            false)]
        public string V3MultiSelectTokenSeparator { get; set; }
    }
}

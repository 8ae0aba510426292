/*
 * Defines the configuration contract for body labeling: an enum switch for parsing the first lines
 * of text, and a collection of FlotPatternFeature items used by that parsing. It is listed as
 * supported for Tmc and the master feature. Tmc is also named in a licensing attribute that
 * carries its own GUID.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Registered under MetadataHandlersFeatureGroup with 20 as its number. The FlotPatterns
    /// setting is a FeatureList, and where EnumMulti settings pass an enum type, it passes a second
    /// GUID.
    /// </summary>
    [ConfigurationFeature("c756999e-b6d2-4430-9c1a-594f2fe37d2d", "BodyLabelingMetadataHandler", "Body Labeling Handler", typeof(MetadataHandlersFeatureGroup),
        20, true)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [LicensedFeature(new[] { NordatoProduct.Tmc }, "dd34c007-db4e-4406-9886-add3f0dfd417")]
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data")]
    public class BodyLabelingMetadataHandlerFeature : FeatureSummary
    {
        // Enum setting typed by TmcAddinMetadataOffRead, whose default is given as the text "Off".
        // It carries number 10, and the pattern list carries 20.
        [DataMember]
        [ConfigurationFeatureSetting("573a88fd-7d1b-4869-8030-e3038581f748",
            ConfigurationSettingType.Enum, "FirstLineOfTextParsing", typeof(TmcAddinMetadataOffRead), 10)]
        [ConfigurationFeatureSettingDefaults("Body Labeling (first three lines)",
            "Attempt to extract classification from the first three lines of text.", "Off")]
        public TmcAddinMetadataOffRead FirstLineOfTextParsing { get; set; }

        /// <summary>
        ///     The set of patterns used when parsing text.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("9413f972-4449-410a-a6d7-edc83d3e43d6",
            ConfigurationSettingType.FeatureList, "FlotPatterns", "f31bd345-f97f-4268-9bc1-054a91e33ed2", 20)]
        [ConfigurationFeatureSettingDefaults("Body Labeling Patterns",
            "Define patterns that are used to parse the first three lines of text in the email. See the NORDATO Administration Guide for more information.",
            "")]
        public Collection<FlotPatternFeature> FlotPatterns { get; set; }
    }
}

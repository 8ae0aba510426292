using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>Flot Pattern Feature.
    /// </summary>
    [ConfigurationFeature("f31bd345-f97f-4268-9bc1-054a91e33ed2",
                              "FlotPattern",
                              "Body Labeling Pattern",
                              typeof(MetadataHandlersFeatureGroup),
                              40,
                              true,
                              "c756999e-b6d2-4430-9c1a-594f2fe37d2d")]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [LicensedFeature(new[] { NordatoProduct.Tmc }, "dd34c007-db4e-4406-9886-add3f0dfd417")]

    [DataContract(Namespace = DataContracts.DataNamespace)]
    public class FlotPatternFeature : FeatureSummary
    {

        /// <summary>Pattern that is used to parse FLOT(first 3 line of text) in the Email.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("5fc13366-771f-4eac-941b-5900325809dc",
                                  ConfigurationSettingType.String,
                                  "Pattern",
                                  10)]
        [ConfigurationFeatureSettingDefaults("FLOT Pattern","Pattern that is used to parse FLOT(first 3 line of text) in the Email. Must be enclosed by double curly brackets '{{' and '}}'.", "")]
        public string Pattern { get; set; }

        /// <summary>Priority of the pattern.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("3c3547c9-6ad8-4c23-84c8-06cd11c272bf",
                                  ConfigurationSettingType.String,
                                  "Priority",
                                  20)]
        [ConfigurationFeatureSettingDefaults("Priority","Priority of the pattern", "")]
        public string Priority { get; set; }
    }
}

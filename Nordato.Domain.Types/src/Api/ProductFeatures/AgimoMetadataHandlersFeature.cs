/*
 * Declares the feature for parsing Australian protective markings, supported only for Tmc and
 * MasterFeature. It has an enum mode setting and a bool that places the markings under the
 * 'gov.au' namespace. It shares MetadataHandlersFeatureGroup with AddinMetadataHandlersFeature,
 * placed at 30 after that feature's 10.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [ConfigurationFeature("0b61a94d-b067-47cb-a337-1c95ad08a7dd", "AgimoMetadataHandlers", "Australian Email Protective Marking Standard",
    typeof(MetadataHandlersFeatureGroup), 30, isAlwaysOn: true)]
    [SupportedProduct(NordatoProduct.Tmc)]
    [SupportedProduct( NordatoProduct.MasterFeature )]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class AgimoMetadataHandlersFeature : FeatureSummary
    {
        /// <summary>
        /// Its enum type is TmcAddinMetadataOffRead, a different type from the
        /// TmcAddinMetadataOffReadWrite used by V3MetadataSupport, so values cannot be moved
        /// between the two settings.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("37af595a-f890-4409-a7c5-49c1b41b2430",
        ConfigurationSettingType.Enum,
        "AgimoProtectiveMarkings",
        typeof(TmcAddinMetadataOffRead),
        10)]
        [ConfigurationFeatureSettingDefaults("Australian Email Protective Marking Standard",
        "Attempt to parse EPMS markings in subject line and email x-header",
        "Off",
        false)]
        public TmcAddinMetadataOffRead AgimoProtectiveMarkings { get; set; }


        [DataMember]
        [ConfigurationFeatureSetting("320aaae9-41a9-43fa-a51f-57f8707abb34",
        ConfigurationSettingType.Bool,
        "AgimoProctectiveMarkingsAreNamespaced",
        20)]
        [ConfigurationFeatureSettingDefaults("Use namespace 'gov.au' for Australian EPMS (requires Schema Mapping)",
        "",
        "false",
        false)]
        public bool AgimoProctectiveMarkingsAreNamespaced { get; set; }

    }
}

/*
 * Declares the DIY Redaction UI configuration feature. The class attributes place it in
 * RedactionFeatureGroup for the Tmc product and tie it to a licensed-feature entry. Each of its
 * three string properties is a multilingual setting with its own label, description and default
 * text.
 */
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;


namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [ConfigurationFeature("9d0a4b10-2007-4290-88c8-cbbdb2ef4a45", "DiyRedactionUi", "DIY Redaction UI", typeof(RedactionFeatureGroup), 20, true)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [LicensedFeature(NordatoProduct.Tmc, "eb73f104-9753-475a-ac79-7d4b885efc15")]
    [DataContract(Namespace = MessageNamespaces.V1.Data)]
    public class DiyRedactionUiFeature : FeatureSummary
    {
        #region Properties
        /// <summary>
        /// The default "Redact" lives only in the attribute; a new instance holds null here until
        /// the property is assigned or deserialized.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("588ecac5-9cbf-4ec3-b1f1-86cecc2fd02c", ConfigurationSettingType.Multilingual, "RibbonButtonText", 10)]
        [ConfigurationFeatureSettingDefaults("Redact Button Text", "Text used for Redact Button", "Redact", false)]
        public string RibbonButtonText { get; set; }

        /// <summary>
        /// This setting is numbered 30, while RibbonTooltipTitle below is numbered 20, so the
        /// setting numbers do not follow source order.
        /// </summary>
        [DataMember]

      [ConfigurationFeatureSetting("0dd40c9f-d472-401c-aaeb-e7cbfae7d406", ConfigurationSettingType.Multilingual, "RibbonTooltipText", 30)]
        [ConfigurationFeatureSettingDefaults("Redact Button Tooltip Text", "Text used in Tooltip", "Redact the current selection", false)]
        public string RibbonTooltipText { get; set; }


        [DataMember]
        [ConfigurationFeatureSetting("ad9f62ea-1a6e-4f54-a733-49b5ec1abfed", ConfigurationSettingType.Multilingual, "RibbonTooltipTitle", 20)]
        [ConfigurationFeatureSettingDefaults("Redact Button Tooltip Title", "Text used for title in Tooltip", "Redact", false)]
        public string RibbonTooltipTitle { get; set; }

        #endregion

   

    }
}

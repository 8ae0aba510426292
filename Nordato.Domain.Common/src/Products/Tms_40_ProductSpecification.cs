/*
 * Describes the TMS product for configuration version four with identity and licensing members
 * only. Like Tmi, it derives from ProductSpecification rather than EcaProductSpecification, so it
 * carries no event, action, property or outcome lists. Its license features are nearly all
 * metadata plugins.
 */
namespace Nordato.Domain.Common.Products
{
    using Nordato.Domain.Common.Template;
    using System;
    using System.Collections.Generic;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Licensing;

    /// <summary>
    /// Product specification for TMS
    /// </summary>
    public class Tms_40_ProductSpecification : ProductSpecification, ILicensableProductSpecification
    {
        public override NordatoProduct ProductType => NordatoProduct.Tms;

        public override string ProductName => "TMS";

        /// <summary>
        /// Parsed from a constant on each read, so every read returns an equal value. It differs
        /// from the Tco, Tmc and Tmi Ids.
        /// </summary>
        public override Guid Id => Guid.Parse("113D99C0-3333-4345-B2CC-F2B398CEBE03");

        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.Four;

        /// <summary>
        /// Ties the license to the TMS entry of NordatoProducts at version V4X, set separately from
        /// ConfigurationVersion.Four above.
        /// </summary>
        public RegisteredProduct LicensedProduct => NordatoProducts.Tms;

        public LicensedProductVersion LicensedProductVersion => LicensedProductVersion.V4X;

        /// <summary>
        /// Fifteen features, all but one named as metadata plugins. DynamicFunctionGetTextFromFile
        /// is the only entry shared with another list here, Tmc's. A new list is built per read, so
        /// changes a caller makes to it are not kept.
        /// </summary>
        public IList<ProductFeature> LicensedProductFeatures => new List<ProductFeature>
                                                                {
                                                                    ProductFeature.MetadataPluginAds,
                                                                    ProductFeature.MetadataPluginFCI,
                                                                    ProductFeature.MetadataPluginMcAfee,
                                                                    ProductFeature.MetadataPluginOffice2003,
                                                                    ProductFeature.MetadataPluginOffice2003Properties,
                                                                    ProductFeature.MetadataPluginOpc,
                                                                    ProductFeature.MetadataPluginOpcProperties,
                                                                    ProductFeature.MetadataPluginPdf,
                                                                    ProductFeature.MetadataPluginPdfProperties,
                                                                    ProductFeature.MetadataPluginDigitalGuardianClassification,
                                                                    ProductFeature.MetadataPluginDigitalGuardianUserClassification,
                                                                    ProductFeature.MultimediaEmbeddedMetadataPlugin,
                                                                    ProductFeature.ImagingEmbeddedMetadataPlugin,
                                                                    ProductFeature.MetadataPluginMsg,
                                                                    ProductFeature.DynamicFunctionGetTextFromFile
                                                                };

        /// <summary>
        /// True, as in Tmi; Tco and Tmc return false.
        /// </summary>
        public bool LicenseIsBundable => true;
    }
}

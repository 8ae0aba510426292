/*
 * Describes the TMI product for configuration version four with identity and licensing members
 * only. It derives from ProductSpecification rather than EcaProductSpecification, so this class
 * defines no events, actions, properties, outcomes or PredefinedValueIdForProduct.
 */
namespace Nordato.Domain.Common.Products
{
    using Nordato.Domain.Common.Template;
    using System;
    using System.Collections.Generic;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Licensing;

    /// <summary>
    /// TMI Product Specification
    /// </summary>
    public class Tmi_40_ProductSpecification : ProductSpecification, ILicensableProductSpecification
    {
        public override NordatoProduct ProductType => NordatoProduct.Tmi;

        public override string ProductName => "TMI";

        public override Guid Id => Guid.Parse("F26B1994-2515-4C60-A968-1E5A34AFA151");

        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.Four;

        public RegisteredProduct LicensedProduct => NordatoProducts.Tmi;

        public LicensedProductVersion LicensedProductVersion => LicensedProductVersion.V4X;

        /// <summary>
        /// Ten features, mostly metadata and guided classification controls, rebuilt on each read.
        /// TmiMetadata also appears in the Tco and Tmc lists.
        /// </summary>
        public IList<ProductFeature> LicensedProductFeatures => new List<ProductFeature>
        {
            ProductFeature.TmiMetadata,
            ProductFeature.GuidedClassificationControlsTwo,
            ProductFeature.GuidedClassificationControlsSeven,
            ProductFeature.GuidedClassificationControlsUnlimited,
            ProductFeature.GuidedClassificationDateTimeControls,
            ProductFeature.GuidedClassificationControlsFifteen,
            ProductFeature.SchemaItemValueChangeBehaviors,
            ProductFeature.DynamicLabels,
            ProductFeature.FieldAppearanceType,
            ProductFeature.SchemaMapping
        };

        /// <summary>
        /// True here and in Tms; Tco and Tmc return false.
        /// </summary>
        public bool LicenseIsBundable => true;
    }
}

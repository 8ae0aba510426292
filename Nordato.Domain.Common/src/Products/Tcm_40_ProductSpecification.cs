/*
 * Describes the TCM product, a PEP of type ApprovalServer, and its licensing data: registered
 * product Tcm at version 4.x, a four-entry feature list and a non-bundlable license. Unlike TCD
 * and TI it derives from ProductSpecification directly and adds no events, actions or predefined
 * value identifier.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Products
{
    public class Tcm_40_ProductSpecification : ProductSpecification, ILicensableProductSpecification
    {
        public override Guid Id => Guid.Parse("5ed24ec8-85ce-4218-b9aa-65d1221242b7");

        public override string ProductName => "TCM";

        public override NordatoProduct ProductType => NordatoProduct.ApprovalServer;

        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.V1;

        /// <summary>
        /// Applies to products that require a Master Feature to be self-configured
        /// </summary>
        public override bool IsPep => true;
        
        
        /// <summary>
        /// License information 
        /// </summary>
        public RegisteredProduct LicensedProduct => NordatoProducts.Tcm;

        public LicensedProductVersion LicensedProductVersion => LicensedProductVersion.V4X;

        /// <summary>
        /// FlotParser appears in no other specification here; the list is rebuilt on every read.
        /// </summary>
        public IList<ProductFeature> LicensedProductFeatures => new List<ProductFeature>
        {
            ProductFeature.FlotParser,
            ProductFeature.GuidedClassificationControlsTwo,
            ProductFeature.GuidedClassificationControlsUnlimited,
            ProductFeature.GuidedClassificationControlsFifteen
        };

        /// <summary>
        /// Set once to false; with no setter it keeps that value.
        /// </summary>
        public bool LicenseIsBundable { get; } = false;
        
    }
}

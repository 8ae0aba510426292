using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Products
{
    /// <summary>
    /// Policy decision point spec. Every product other than the license manager depends on it,
    /// which is why config features check this license.
    /// </summary>
    public class Eca_40_ProductSpecification : ProductSpecification, ILicensableProductSpecification
    {
        /// <summary>
        /// An empty public constructor is kept so the type can still be created with no arguments.
        /// </summary>
        public Eca_40_ProductSpecification()
        {
        }

        public override NordatoProduct ProductType => NordatoProduct.PolicyDecisionPoint;

        public override string ProductName => "Policy";

        /// <summary>
        /// Stable identity of the policy product; code that checks for the Policy license expects
        /// this value.
        /// </summary>
        public override Guid Id => Guid.Parse("77F8527F-8661-4EC2-9CAD-9EB118DB5EEB");

        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.V1;

        /// <summary>
        /// Applies to every single product other than license manager
        /// </summary>
        public override bool IsEcaProduct => true;

        /// <summary>
        /// License information. 
        /// For Policy, since Policy decision point is required functionality and should be included with any install,
        /// any config feature that needs to check for a license should check for this one
        /// We don't actually license it Separately, but we need we it its own license constant
        /// </summary>
        public RegisteredProduct LicensedProduct => NordatoProducts.Eca;

        public LicensedProductVersion LicensedProductVersion => LicensedProductVersion.V4X;

        /// <summary>
        /// Holds the Active Directory functions, including HasGroup for both the primary and the
        /// alternate directory, along with user properties. Client products such as TCD and TI list
        /// some of the same features again.
        /// </summary>
        public IList<ProductFeature> LicensedProductFeatures => new List<ProductFeature>
        {
            ProductFeature.ActiveDirectory,
            ProductFeature.DynamicFunctionActiveDirectoryGetAttribute,
            ProductFeature.DynamicFunctionActiveDirectoryHasGroup,
            ProductFeature.DynamicFunctionActiveDirectoryIsOnline,
            ProductFeature.DynamicFunctionAlternateActiveDirectoryGetAttribute,
            ProductFeature.DynamicFunctionAlternateActiveDirectoryIsOnline,
            ProductFeature.DynamicFunctionAlternateActiveDirectoryHasGroup,
            ProductFeature.UserProperties
        };

        /// <summary>
        /// It can be bundled because policy comes with every install and is not licensed on its
        /// own.
        /// </summary>
        public bool LicenseIsBundable => true;
    }
}

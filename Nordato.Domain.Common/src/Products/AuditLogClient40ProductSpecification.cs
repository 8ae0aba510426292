/*
 * Describes the audit log client as a product: a fixed type, name, identifier and configuration
 * version, a global flag, and the licensing data its interface asks for. That data is registered
 * product AuditLogServiceClient at version 4.x, three audit features and a bundlable license.
 * Every member is read-only and returns the same values on each read.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Products
{
    public class AuditLogClient40ProductSpecification : ProductSpecification, ILicensableProductSpecification
    {
        public override NordatoProduct ProductType => NordatoProduct.LogServiceClient;

        public override string ProductName => "AuditLogClient";

        public override Guid Id => Guid.Parse("261EB7CC-4F05-40BD-A250-A42C2D793856");

        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.V1;

        /// <summary>
        /// Applies to Nordato install, rather than Nordato Administration site
        /// </summary>
        public override bool IsGlobalProduct => true;

        /// <summary>
        /// License information 
        /// </summary>
        public RegisteredProduct LicensedProduct => NordatoProducts.AuditLogServiceClient;

        public LicensedProductVersion LicensedProductVersion => LicensedProductVersion.V4X;

        /// <summary>
        /// Expression-bodied, so each read returns a newly built list that a caller may change
        /// without affecting later reads.
        /// </summary>
        public IList<ProductFeature> LicensedProductFeatures => new List<ProductFeature>
        {
            ProductFeature.AuditToNordatoServer,
            ProductFeature.AuditingToMcAfee,
            ProductFeature.AuditingToSyslog
        };

        public bool LicenseIsBundable => true;
    }
}

/*
 * Describes the audit log server as a product, mirroring the client specification except for its
 * type, name, identifier and registered product AuditLogServiceServer. It is global, licensed at
 * version 4.x and bundlable, and every member returns the same values on each read.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Products
{
    public class AuditLogServer40ProductSpecification : ProductSpecification, ILicensableProductSpecification
    {
        public override NordatoProduct ProductType => NordatoProduct.LogServiceServer;

        public override string ProductName => "AuditLogServer";

        public override Guid Id => Guid.Parse("8995DCFE-C6E0-473F-8F1A-7F78D190B39E");

        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.V1;

        /// <summary>
        /// Applies to Nordato install, rather than Nordato Administration site
        /// </summary>
        public override bool IsGlobalProduct => true;

        /// <summary>
        /// License information 
        /// </summary>
        public RegisteredProduct LicensedProduct => NordatoProducts.AuditLogServiceServer;

        public LicensedProductVersion LicensedProductVersion => LicensedProductVersion.V4X;

        /// <summary>
        /// Same three audit features, in the same order, as the client specification; a new list is
        /// built on every read.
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

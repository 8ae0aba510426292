/*
 * Describes the System product with a fixed type, name, identifier and configuration version, and
 * marks it global. Unlike the audit log specifications it does not implement
 * ILicensableProductSpecification, so it carries no registered product, version or feature list.
 */
using System;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Products
{
    public class System_40_ProductSpecification : ProductSpecification
    {
        public override NordatoProduct ProductType => NordatoProduct.System;

        public override string ProductName => "System";

        public override Guid Id => Guid.Parse("53472CD2-9407-4164-B6A3-1F1A13B85D06");

        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.V1;

        /// <summary>
        /// Applies to Nordato install, rather than Nordato Administration site
        /// </summary>
        public override bool IsGlobalProduct => true;
    }
}

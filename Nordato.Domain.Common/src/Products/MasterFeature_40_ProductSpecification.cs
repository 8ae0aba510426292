/*
 * Describes the MasterFeature product with a fixed type, name, identifier and configuration
 * version; it implements no licensing interface and overrides no flags, so all other members keep
 * their ProductSpecification behavior.
 */
using System;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Products
{
    public class MasterFeature_40_ProductSpecification : ProductSpecification
    {
        public override NordatoProduct ProductType => NordatoProduct.MasterFeature;

        public override string ProductName => "MasterFeature";

        public override Guid Id => Guid.Parse("82b97a96-560d-4bee-bd3c-c665500c6077");

        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.V1;
    }
}

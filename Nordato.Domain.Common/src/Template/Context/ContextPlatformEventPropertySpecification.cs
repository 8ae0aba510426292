/*
 * Describes the Platform context property: a fixed id, name and description, and the
 * UserProperties product feature. It takes the product list like its sibling properties but does
 * not keep it, so it has no product-derived values.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Context
{
    public class ContextPlatformEventPropertySpecification : EventPropertySpecification
    {
        public ContextPlatformEventPropertySpecification(IList<EcaProductSpecification> installedProducts)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("27AE4025-477F-4828-867E-86D97AA03FAD"); }
        }

        public override string LocalName
        {
            get { return "Platform"; }
        }

        public override string Description
        {
            get { return "The product platform."; }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature> { ProductFeature.UserProperties }; }
        }
    }
}

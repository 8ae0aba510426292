/*
 * Describes the UserDomainName context property: a fixed id, name and description, and the
 * UserProperties product feature. The constructor accepts the product list like its siblings but
 * ignores it, so the property has no product-derived values.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Context
{
    public class ContextUserDomainNameEventPropertySpecification : EventPropertySpecification
    {
        public ContextUserDomainNameEventPropertySpecification(IList<EcaProductSpecification> installedProducts)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("BFEAABE7-3F6B-4C21-B357-1E6058B254C7"); }
        }

        public override string LocalName
        {
            get { return "UserDomainName"; }
        }

        public override string Description
        {
            get { return "The currently logged in user domain name with no user name part."; }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature> { ProductFeature.UserProperties }; }
        }
    }
}

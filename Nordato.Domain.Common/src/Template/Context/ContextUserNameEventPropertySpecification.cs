/*
 * Describes the UserName context property with a fixed id, name, description and the
 * UserProperties feature. The constructor ignores the product list it receives. The class has no
 * access modifier, so only code in this assembly, such as the Context property, can create it.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Context
{
    class ContextUserNameEventPropertySpecification : EventPropertySpecification
    {
        public ContextUserNameEventPropertySpecification(IList<EcaProductSpecification> installedProducts)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("375C5EA7-3BD5-485B-A695-644C78AE8C04"); }
        }

        public override string LocalName
        {
            get { return "UserName"; }
        }

        public override string Description
        {
            get { return "The currently logged in user name with no domain part."; }
        }


        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature> { ProductFeature.UserProperties }; }
        }
    }
}

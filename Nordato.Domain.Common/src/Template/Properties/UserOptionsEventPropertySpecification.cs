/*
 * Describes the UserOptions group, which holds user-set properties. It has no value type of its
 * own and currently holds one child, the OptIn flag, created with this instance as its parent. The
 * group is tied to the UserOptInProperty product feature.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Properties.UserOptions;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties
{
    public class UserOptionsEventPropertySpecification : EventPropertySpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("FED768B9-6EDB-4E96-BCFD-9DC55B754953"); }
        }

        public override string LocalName
        {
            get { return "UserOptions"; }
        }

        public override string Description
        {
            get { return "User set properties"; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.Undefined; }
        }

        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                // Each read creates a new one-item list and a new child, so the returned list can
                // be changed without effect.
                return new List<EventPropertySpecification>()
                {
                    new UserOptionsOptInEventPropertySpecification(this)
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get
            {
                // A new single-entry feature list is returned on each read.
                return new List<ProductFeature>()
                {
                    ProductFeature.UserOptInProperty
                };
            }
        }
    }
}

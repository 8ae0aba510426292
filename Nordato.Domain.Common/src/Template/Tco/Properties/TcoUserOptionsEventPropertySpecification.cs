/*
 * Specializes the general user-options property with its own Id and a child list that holds just
 * the opt-in property. The name, description and type are inherited.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Properties;

namespace Nordato.Domain.Common.Template.Tco.Properties
{
    public class TcoUserOptionsEventPropertySpecification : UserOptionsEventPropertySpecification
    {
        public override Guid Id { get { return Guid.Parse("C7E01241-9265-4027-A1D6-96B8C46B1F25"); } }
        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                // This list replaces whatever children the base declares. The opt-in child
                // receives this node as its parent.
                return new List<EventPropertySpecification>
                {
                    new TcoUserOptionsOptInEventPropertySpecification(this)
                };
            }
        }
    }
}

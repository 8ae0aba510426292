/*
 * Describes a template event action that sets metadata to a given value, with a fixed Guid,
 * matching Name and DisplayName, a description and one parameter. It does not override
 * ProductFeatures, so that value comes from the base class.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class AddBoxMetadataEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("C3F25EB0-71CA-4C4F-B571-120F1426F3EF"); }
        }

        public override string Name
        {
            get { return "Add Box metadata"; }
        }

        public override string DisplayName
        {
            get { return "Add Box metadata"; }
        }

        public override string Description
        {
            get { return "Sets Box metadata to the specified value"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Builds a new list on every read, so a caller that edits the returned list
                // changes nothing seen by later reads.
                return new List<ParameterSpecification>
                {
                    new SetMetadataParameterSpecification()
                };
            }
        }
    }
}

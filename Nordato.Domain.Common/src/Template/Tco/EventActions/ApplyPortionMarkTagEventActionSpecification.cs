/*
 * Describes the event action that applies a chosen portion mark, with a fixed Guid, matching Name
 * and DisplayName, a description, two parameters and the PortionMarking feature.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class ApplyPortionMarkTagEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("DB35E10B-5521-4B9F-871E-873B80E6A939"); }
        }

        public override string Name
        {
            get { return "Apply Portion Mark"; }
        }

        public override string DisplayName
        {
            get { return "Apply Portion Mark"; }
        }

        public override string Description
        {
            get { return "Apply the specified Portion Mark"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            // The tag parameter comes first and its position parameter second; a new list is made
            // on each read.
            get { return new List<ParameterSpecification> { new PortionMarkTagParameterSpecification(), new PortionMarkTagPositionParameterSpecification() }; }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // Gates this action behind the PortionMarking feature.
            get { return new List<ProductFeature> { ProductFeature.PortionMarking }; }
        }
    }
}

/*
 * Describes the optional Require a Connection setting, a dropdown offering values from
 * TrueFalsePredefinedValueSet under BoundedPredefinedAllowEdit, defaulting to the text "True".
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class StoreLicensesParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            // Guid.Parse accepts this lowercase literal just as it accepts the uppercase ones in
            // the other specifications, so case does not change the resulting Id.
            get { return Guid.Parse("2c5fb046-4621-42f0-a940-c9258f367d58"); }
        }

        public override string Name
        {
            // Name is the single word "RequireConnection" while DisplayName is spaced for display;
            // the two strings are not interchangeable.
            get { return "RequireConnection"; }
        }

        public override string DisplayName
        {
            get { return "Require a Connection"; }
        }

        public override string DefaultValue
        {
            get { return "True"; }
        }

        public override string Description
        {
            get { return "Require a connection to verify a user's permission"; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.Dropdown; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.BoundedPredefinedAllowEdit; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // Builds a new TrueFalsePredefinedValueSet on every read; the same set type backs
            // WatermarkBackwardCompatibleParameterSpecification.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

/*
 * Defines the required ForceMove parameter, displayed as Force Move: a fixed Guid, the text
 * default False, Administrator display mode and a Fixed restriction whose choices come from
 * TrueFalsePredefinedValueSet. All members are constant except PredefinedValues, which constructs
 * its value set on each read.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class ForceMoveParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("EE0D4E70-BAB7-467F-BBD6-B039E0EDBBE0"); }
        }

        public override string Name
        {
            get { return "ForceMove"; }
        }

        public override string DisplayName
        {
            get { return "Force Move"; }
        }

        public override string DefaultValue
        {
            // The default is the string False, not a bool.
            get { return "False"; }
        }

        public override string Description
        {
            get { return "When false moves file only if all previous actions succeeded."; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.Administrator; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Fixed; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // Each read constructs a new TrueFalsePredefinedValueSet and returns its list.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

/*
 * Describes the required Backward Compatible setting, a dropdown of values from
 * TrueFalsePredefinedValueSet under BoundedPredefinedAllowEdit, defaulting to the text "False".
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class WatermarkBackwardCompatibleParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("C02A2E2A-0EEE-425D-A233-45FD2A9414E3"); }
        }

        public override string Name
        {
            get { return "Backward Compatible"; }
        }

        public override string DisplayName
        {
            get { return "Backward Compatible"; }
        }

        public override string DefaultValue
        {
            // The default is the string "False", not a bool; StoreLicensesParameterSpecification
            // uses the same true/false value set but defaults to "True".
            get { return "False"; }
        }

        public override string Description
        {
            get { return "Enable backward compatibility with version 3.x watermarks."; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override Types.UiDisplayMode DisplayMode
        {
            get { return Types.UiDisplayMode.Dropdown; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.BoundedPredefinedAllowEdit; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new TrueFalsePredefinedValueSet is built on each read and its PredefinedValues
            // returned; nothing is cached in this class.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

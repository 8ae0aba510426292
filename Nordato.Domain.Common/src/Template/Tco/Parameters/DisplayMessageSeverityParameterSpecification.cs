/*
 * Describes the required Severity parameter, a dropdown of values from
 * DisplayMessageSeverityPredefinedValueSet under BoundedPredefinedAllowEdit, with "Warn" as its
 * default text.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DisplayMessageSeverityParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("EC364EE2-EF64-4B07-A8BC-16ED5C121BEC"); }
        }

        public override string Name
        {
            get { return "Severity"; }
        }

        public override string DisplayName
        {
            get { return "Severity"; }
        }

        public override string DefaultValue
        {
            // The default is the string "Warn"; the allowed choices come from the value set
            // returned by PredefinedValues.
            get { return "Warn"; }
        }

        public override string Description
        {
            get { return "Severity of violation. Log only or warn the user."; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.Dropdown; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return Types.Api.ParameterValueRestriction.BoundedPredefinedAllowEdit; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new DisplayMessageSeverityPredefinedValueSet is created on every read and its
            // PredefinedValues returned; no list is held by this class.
            get { return new DisplayMessageSeverityPredefinedValueSet().PredefinedValues; }
        }
    }
}

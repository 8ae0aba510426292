/*
 * Defines the required ForceCopy parameter, displayed as Force Copy: a fixed Guid, a default of
 * False, Administrator display mode and a Fixed value restriction whose choices come from
 * TrueFalsePredefinedValueSet. Every getter returns a constant except PredefinedValues, which
 * builds its value set on each read.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class ForceCopyParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("84232468-3374-4C49-9FAC-435909E449EB"); }
        }

        public override string Name
        {
            get { return "ForceCopy"; }
        }

        public override string DisplayName
        {
            get { return "Force Copy"; }
        }

        public override string DefaultValue
        {
            // The default is the string False, not a bool, and nothing in this class checks it
            // against the predefined values.
            get { return "False"; }
        }

        public override string Description
        {
            get { return "When false copies file only if all previous actions succeeded."; }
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
            // A new TrueFalsePredefinedValueSet is constructed on every read.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

/*
 * Describes a required check-box parameter whose description says it makes the user give a
 * justification for overriding the action. Values come from the true/false predefined set, with
 * default "False".
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;


namespace Nordato.Domain.Common.Template.Parameters
{
    public class EnableJustificationParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("AC2B3712-686D-4A02-8119-B3E0CEE48316");
        public override string Name => "EnableJustification";
        public override string DisplayName => "Enable Justification";
        public override string DefaultValue => "False";
        public override string Description => "Require the user to provide justification for overriding this Action.";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.CheckBox;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.PredefinedValuesOnly;
        /// <summary>
        /// Each read creates a new TrueFalsePredefinedValueSet and returns its PredefinedValues,
        /// the same source the attachment and recipient remediation check boxes use.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new TrueFalsePredefinedValueSet().PredefinedValues;
    }
}

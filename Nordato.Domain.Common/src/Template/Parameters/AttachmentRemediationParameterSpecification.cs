/*
 * Describes a required check-box parameter whose description says it lets the user pick blocked
 * attachments from a check list to bypass a policy violation. Its value is restricted to a
 * predefined true/false set.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;


namespace Nordato.Domain.Common.Template.Parameters
{
    public class AttachmentRemediationParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("7a115ea7-1608-4cfc-a120-e08699296d64");
        public override string Name => "ForceRemediateAttachments";
        public override string DisplayName => "Force Remediate Attachments";
        /// <summary>
        /// The default is the string "False", not a bool, because every parameter value here is
        /// carried as text.
        /// </summary>
        public override string DefaultValue => "False";
        public override string Description => "Allow user to select blocked attachments from a check list to bypass the Policy violation. The Action Severity must be set to Warn to apply this parameter.";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.CheckBox;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.PredefinedValuesOnly;
        /// <summary>
        /// Each read builds a new TrueFalsePredefinedValueSet and returns its PredefinedValues.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new TrueFalsePredefinedValueSet().PredefinedValues;
    }
}

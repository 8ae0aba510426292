/*
 * Describes a required check-box parameter whose description says it lets the user pick blocked
 * recipients from a check list to bypass a policy violation. It matches
 * AttachmentRemediationParameterSpecification in every setting except Id, Name, DisplayName and
 * Description.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;


namespace Nordato.Domain.Common.Template.Parameters
{
    public class RecipientRemediationParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("f5ce8249-b4a3-41ec-8fd1-88d27b369ff5");
        public override string Name => "ForceRemediateRecipients";
        public override string DisplayName => "Force Remediate Recipients";
        /// <summary>
        /// The default is the string "False", in the same true/false form as the predefined set
        /// below.
        /// </summary>
        public override string DefaultValue => "False";
        public override string Description => "Allow user to select blocked recipients from a check list to bypass the Policy violation. The Action Severity must be set to Warn to apply this parameter.";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.CheckBox;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.PredefinedValuesOnly;
        /// <summary>
        /// Each read builds a new TrueFalsePredefinedValueSet and returns its PredefinedValues, the
        /// same set used for attachment remediation.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new TrueFalsePredefinedValueSet().PredefinedValues;
    }
}

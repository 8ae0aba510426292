/*
 * Describes the required region where document markings go, a dropdown fed by
 * DocumentMarkingsApplyToPredefinedValueSet under BoundedPredefinedAllowEdit, defaulting to the
 * text "Header".
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsApplyToParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("5580917D-62E1-4E5F-BDBF-280522B21588"); }
        }

        public override string Name
        {
            // Same Name "Apply To" as ApplyToParameterSpecification but a different Id,
            // DisplayName and value set, so the Id distinguishes the two.
            get { return "Apply To"; }
        }

        public override string DisplayName
        {
            get { return " Region To Apply"; }
        }

        public override string DefaultValue
        {
            get { return "Header"; }
        }

        public override string Description
        {
            get { return "Specifies where the document markings will be applied."; }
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
            get { return ParameterValueRestriction.BoundedPredefinedAllowEdit; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new DocumentMarkingsApplyToPredefinedValueSet is created per read; its list
            // supplies the dropdown choices.
            get { return new DocumentMarkingsApplyToPredefinedValueSet().PredefinedValues; }
        }
    }
}

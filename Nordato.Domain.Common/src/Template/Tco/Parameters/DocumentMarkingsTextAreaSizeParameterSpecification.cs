/*
 * Describes the optional Text Area Size choice, a dropdown fed by
 * DocumentMarkingsTextAreaSizePredefinedValueSet under BoundedPredefinedAllowEdit, with "Auto" as
 * its default text.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsTextAreaSizeParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("2EBBBB24-E1B1-4769-94EC-97A93C8A3D08"); }
        }

        public override string Name
        {
            get { return "Text Area Size"; }
        }

        public override string DisplayName
        {
            get { return "Text Area Size"; }
        }

        public override string DefaultValue
        {
            // When a fixed size is chosen instead of "Auto",
            // DocumentMarkingsTextAreaSizeHeightParameterSpecification describes the height to
            // use; this class holds no link to it.
            get { return "Auto"; }
        }

        public override string Description
        {
            get { return "Specifies if area will grow to accommodate text or have pre-defined size."; }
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
            // Each read builds a new DocumentMarkingsTextAreaSizePredefinedValueSet and returns
            // its PredefinedValues.
            get { return new DocumentMarkingsTextAreaSizePredefinedValueSet().PredefinedValues; }
        }
    }
}

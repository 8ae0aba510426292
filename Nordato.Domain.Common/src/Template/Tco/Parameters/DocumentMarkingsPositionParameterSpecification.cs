/*
 * Describes the optional position of a marking within the header or footer region, a dropdown fed
 * by DocumentMarkingPositionPredefinedValueSet under BoundedPredefinedAllowEdit, defaulting to the
 * text "Center".
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsPositionParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("0B39CCFF-019E-4BEF-999B-DAE2174FE7C0"); }
        }

        public override string Name
        {
            // Name is the short "Position" while DisplayName carries the longer label shown to
            // users; the two strings are not interchangeable.
            get { return "Position"; }
        }

        public override string DisplayName
        {
            get { return "Horizontal Position in the Header or Footer Region"; }
        }

        public override string DefaultValue
        {
            get { return "Center"; }
        }

        public override string Description
        {
            get { return "Specifies the position of the marking."; }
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
            // A new DocumentMarkingPositionPredefinedValueSet is created on every read and its
            // PredefinedValues returned; nothing is cached here.
            get { return new DocumentMarkingPositionPredefinedValueSet().PredefinedValues; }
        }
    }
}

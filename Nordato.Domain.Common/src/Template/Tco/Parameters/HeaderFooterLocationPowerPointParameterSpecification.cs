/*
 * Declares an optional parameter choosing which slides receive the content. It is shown as a
 * multi-selection list but restricted to one value from its own location value set, and it
 * defaults to the text "All Slides". Every member returns a constant apart from the freshly built
 * value list.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class HeaderFooterLocationPowerPointParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            // Unlike the other Ids here, this literal is wrapped in braces. Guid.Parse accepts
            // both the braced and the bare hyphenated form, so the result is an ordinary Guid.
            get { return Guid.Parse("{6D6B6376-2741-4DF2-A336-9E3BD7FC4B0F}"); }
        }

        public override string Name
        {
            get { return "PowerPoint Location"; }
        }

        public override string DisplayName
        {
            get { return "PowerPoint Location"; }
        }

        public override string DefaultValue
        {
            get { return "All Slides"; }
        }

        public override string Description
        {
            get { return "Specifies the kind of page(s) to which the content is applied for PowerPoint"; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.ByMultiSelectionList; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.SingleValueFromPredefinedList; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get { return new DocumentHeaderFooterLocationPowerPointPredefinedValueSet().PredefinedValues; }
        }

        #endregion
    }
}

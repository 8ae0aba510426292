/*
 * Describes an optional numeric parameter for the outside bottom margin of the text area in
 * points, entered as free text in a numeric text box; every property is a constant.
 */
using System;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsContentBottomOutsideMarginParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("567BF272-DB21-4F87-8188-56C696039FEA"); }
        }

        public override string Name
        {
            get { return "Content Area Outside Bottom Margin"; }
        }

        public override string DisplayName
        {
            get { return "Content Area Outside Bottom Margin"; }
        }

        public override string DefaultValue
        {
            // Default "0" is a string, the same as the outside top margin; this class performs no
            // parsing or range check, so any text entered passes through unchanged here.
            get { return "0"; }
        }

        public override string Description
        {
            get { return "Specifies the outside bottom margin of the text area in points."; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.NumericTextBox; }
        }

        public override Types.Api.ParameterValueRestriction ValueMode
        {
            get { return Types.Api.ParameterValueRestriction.FreeText; }
        }
    }
}

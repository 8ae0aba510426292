/*
 * Describes an optional numeric parameter for the outside top margin of the text area in points,
 * entered as free text in a numeric text box; every property is a constant.
 */
using System;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsContentTopOutsideMarginParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("FA744980-2EDB-4BCB-BE4C-7003B5126E21"); }
        }

        public override string Name
        {
            get { return "Content Area Outside Top Margin"; }
        }

        public override string DisplayName
        {
            get { return "Content Area Outside Top Margin"; }
        }

        public override string DefaultValue
        {
            // Default "0" is a string, equal to the outside bottom margin default; this class
            // performs no parsing or range check, so entered text passes through unchanged.
            get { return "0"; }
        }

        public override string Description
        {
            get { return "Specifies the outside top margin of the text area in points."; }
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

/*
 * Describes an optional numeric parameter for the outside left margin of the text area in points,
 * entered as free text in a numeric text box; every property is a constant.
 */
using System;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsContentLeftOutsideMarginParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("F5480B50-0A20-4B16-A7B2-662D212E278C"); }
        }

        public override string Name
        {
            get { return "Content Area Outside Left Margin"; }
        }

        public override string DisplayName
        {
            get { return "Content Area Outside Left Margin"; }
        }

        public override string DefaultValue
        {
            // Default "9" is a string matching the outside right margin default; no parsing or
            // limit is applied in this class, so a value like "abc" is not refused here.
            get { return "9"; }
        }

        public override string Description
        {
            get { return "Specifies the outside left margin of the text area in points."; }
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

/*
 * Describes an optional numeric parameter for the outside right margin of the text area in points,
 * entered as free text in a numeric text box; every property is a constant.
 */
using System;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsContentRightOutsideMarginParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("3C010EE3-333E-4D84-81C6-B7848277FC87"); }
        }

        public override string Name
        {
            get { return "Content Area Outside Right Margin"; }
        }

        public override string DisplayName
        {
            get { return "Content Area Outside Right Margin"; }
        }

        public override string DefaultValue
        {
            // Default "9" is a string mirroring the outside left margin; no parsing or bounds are
            // applied in this class, so any entered text is kept as given.
            get { return "9"; }
        }

        public override string Description
        {
            get { return "Specifies the outside right margin of the text area in points."; }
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

/*
 * Describes an optional numeric parameter for the inside right margin of the text area in points,
 * entered as free text in a numeric text box; every property is a constant.
 */
using System;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsContentRightMarginParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("EC530143-8774-44DD-8DD3-44BDD942AC2D"); }
        }

        public override string Name
        {
            get { return "Content Area Inside Right Margin"; }
        }

        public override string DisplayName
        {
            get { return "Content Area Inside Right Margin"; }
        }

        public override string DefaultValue
        {
            // Default "7.2" is text and mirrors the inside left margin; this class does no
            // conversion or range check, so negative or non-numeric input passes through
            // unchanged.
            get { return "7.2"; }
        }

        public override string Description
        {
            get { return "Specifies the inside right margin of the text area in points."; }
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

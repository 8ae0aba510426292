/*
 * Describes an optional numeric parameter for the inside left margin of the text area in points,
 * entered as free text in a numeric text box; every property is a constant.
 */
using System;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsContentLeftMarginParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("8968E19A-355A-45B5-82F2-AD5191653216"); }
        }

        public override string Name
        {
            get { return "Content Area Inside Left Margin"; }
        }

        public override string DisplayName
        {
            get { return "Content Area Inside Left Margin"; }
        }

        public override string DefaultValue
        {
            // Default "7.2" is text and equals the inside right margin default; this class neither
            // parses it nor bounds it, so odd input is not rejected here.
            get { return "7.2"; }
        }

        public override string Description
        {
            get { return "Specifies the inside left margin of the text area in points."; }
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

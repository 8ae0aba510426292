/*
 * Describes an optional numeric parameter for the text-area height in points, entered as free text
 * in a numeric text box; every property is a constant.
 */
using System;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsTextAreaSizeHeightParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("3036F71B-E9D3-46EE-857F-ADEAD6FE3E15"); }
        }

        public override string Name
        {
            get { return "Text Area Height"; }
        }

        public override string DisplayName
        {
            get { return "Text Area Height"; }
        }

        public override string DefaultValue
        {
            // Default "25" is a string; the description ties it to a fixed-size area, which
            // relates to the Text Area Size parameter, but nothing here links or checks the two or
            // parses the number.
            get { return "25"; }
        }

        public override string Description
        {
            get { return "Specifies the text area height in points when content area size is fixed."; }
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

/*
 * Describes an optional numeric parameter for the transparency of the content-area background,
 * entered as free text in a numeric text box; every property returns a constant.
 */
using System;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class BackgroundColorTransparencyParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("11792E28-60E4-4935-B7FF-7E5B5427A5C4"); }
        }

        public override string Name
        {
            get { return "Background Color Transparency"; }
        }

        public override string DisplayName
        {
            get { return "Background Color Transparency"; }
        }

        public override string DefaultValue
        {
            // The default is the string "0", not a number; this class does no parsing or range
            // check, so no bounds are enforced here.
            get { return "0"; }
        }

        public override string Description
        {
            get { return "Specifies the transparency of content area background color."; }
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

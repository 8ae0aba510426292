/*
 * Declares an optional parameter for the content area's background color. It is edited through a
 * color swatch, but its value is kept as unrestricted text. Each property returns a constant, so
 * the class has no state.
 */
using System;

using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class FillColorParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("2CD99D34-B38F-4CBC-9298-8E5A01062F6E"); }
        }

        public override string Name
        {
            get { return "Background Color"; }
        }

        public override string DisplayName
        {
            get { return "Background Color"; }
        }

        public override string DefaultValue
        {
            // The default is a six-digit hexadecimal color string with a leading '#'. It has the
            // same form as the "#000000" default of OutlineColorParameterSpecification.
            get { return "#eeeeee"; }
        }

        public override string Description
        {
            get { return "Specifies the background color of the content area."; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.ColorSwatch; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Text; }
        }

        #endregion
    }
}

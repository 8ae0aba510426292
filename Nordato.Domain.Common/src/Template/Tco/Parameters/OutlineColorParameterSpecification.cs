/*
 * Declares an optional parameter for the content area's outline color, edited with a color swatch
 * and kept as text. Per its description, it matters only when OutlineParameterSpecification turns
 * the outline on.
 */
using System;

using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class OutlineColorParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("461C5AF5-832E-438E-80DB-84AA3A4CE010"); }
        }

        public override string Name
        {
            get { return "Outline Color"; }
        }

        public override string DisplayName
        {
            get { return "Content Area Outline Color"; }
        }

        public override string DefaultValue
        {
            // The default is a six-digit hexadecimal color string with a leading '#', the same
            // format as the "#eeeeee" fill color default.
            get { return "#000000"; }
        }

        public override string Description
        {
            get { return "Specifies the color of content area outline when outline is enabled."; }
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

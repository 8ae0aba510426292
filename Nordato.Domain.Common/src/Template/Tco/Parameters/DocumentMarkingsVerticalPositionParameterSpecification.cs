/*
 * Declares an optional text parameter for the content area's vertical position when the position
 * is absolute. It uses a row-style UI and defaults to "0". All members are constant overrides, so
 * the class carries metadata only.
 */
using System;
using Nordato.ResourceLoader;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsVerticalPositionParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("F2B2C7D7-D27E-43A8-9DBE-05ADCF2C529B"); }
        }

        public override string Name
        {
            get { return "Absolute Vertical Position"; }
        }

        public override string DisplayName
        {
            get { return "Absolute Vertical Position"; }
        }

        public override string DefaultValue
        {
            // The description gives points as the unit; "0" is stored as text, not as an integer.
            get { return "0"; }
        }

        public override string Description
        {
            get { return "Specifies the vertical position of the content area when position is set to absolute in points."; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.ByRow; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Text; }
        }

        #endregion
    }
}

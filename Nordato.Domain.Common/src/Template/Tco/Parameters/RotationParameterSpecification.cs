/*
 * Declares an optional text parameter for the content area's rotation, shown in row mode with the
 * default "0". The description gives no unit, and the value is free text, so the class sets no
 * unit or range.
 */
using System;

using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class RotationParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("1B1EE904-EF07-4997-A908-2388356153BA"); }
        }

        public override string Name
        {
            get { return "Rotation"; }
        }

        public override string DisplayName
        {
            get { return "Rotation"; }
        }

        public override string DefaultValue
        {
            get { return "0"; }
        }

        public override string Description
        {
            get { return "Specifies the rotation of the content area."; }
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

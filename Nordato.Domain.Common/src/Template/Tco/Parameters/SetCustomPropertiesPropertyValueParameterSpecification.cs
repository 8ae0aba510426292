/*
 * Declares a required text parameter for the value assigned to a custom document property, with an
 * empty default and no UI display mode. Its description points to the name "specified above", so
 * it assumes SetCustomPropertiesPropertyNameParameterSpecification appears before it.
 */
using System;

using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class SetCustomPropertiesPropertyValueParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("C06BF4BF-CE30-408D-BEF8-E4B0FA063A08"); }
        }

        public override string Name
        {
            get { return "Property value"; }
        }

        public override string DisplayName
        {
            get { return "Property Value"; }
        }

        public override string DefaultValue
        {
            // With String.Empty as the default, an untouched value assigns an empty string under
            // the named property.
            get { return String.Empty; }
        }

        public override string Description
        {
            get { return "The value to assign to the custom property name specified above"; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.None; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Text; }
        }

        #endregion
    }
}

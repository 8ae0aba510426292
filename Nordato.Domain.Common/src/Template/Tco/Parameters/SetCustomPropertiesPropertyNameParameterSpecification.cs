/*
 * Declares a required text parameter for the name of a custom document property, with an empty
 * default and no UI display mode. SetCustomPropertiesPropertyValueParameterSpecification gives the
 * value written under this name, and its description refers back to this name as "above".
 */
using System;

using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class SetCustomPropertiesPropertyNameParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("E44AF2DA-024A-44DE-81B5-E07C6659A09D"); }
        }

        public override string Name
        {
            get { return "Property name"; }
        }

        public override string DisplayName
        {
            // Name and DisplayName differ only in capitalization.
            get { return "Property Name"; }
        }

        public override string DefaultValue
        {
            get { return String.Empty; }
        }

        public override string Description
        {
            get { return "The name of the-custom document property"; }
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

/*
 * Defines the required X-Header name parameter. It is empty by default, has display mode None and
 * an unrestricted value, and its Name and DisplayName are both the plain word "Name".
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class XHeaderNameParameterSpecification : ParameterSpecification
    {
        #region Implementation Details

        public override Guid Id
        {
            // Parsed from the same constant on every read; LicensedFeatureManager uses this id as
            // its licensing key for the parameter.
            get { return Guid.Parse(@"0d1c70ae-9d20-48e4-8b2c-67af4cae2a43"); }
        }

        public override string Name
        {
            get { return "Name"; }
        }

        public override string DisplayName
        {
            get { return "Name"; }
        }

        public override string DefaultValue
        {
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "Name of X-Header"; }
        }

        public override bool IsRequired
        {
            // Required, yet the default is empty, so the default alone supplies no header name.
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.None; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Unspecified; }
        }

        #endregion
    }
}

/*
 * Defines the required Header Tag parameter that holds an X-Header's contents. It defaults to
 * empty, has display mode None and an unrestricted value.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class XHeaderTagParameterSpecification : ParameterSpecification
    {
        #region Implementation Details

        public override Guid Id
        {
            // Parsed from the same constant on every read; LicensedFeatureManager uses this id as
            // its licensing key for the parameter.
            get { return Guid.Parse(@"3bb1c198-2bd7-4582-98ae-b69d4ca16379"); }
        }

        public override string Name
        {
            get { return "Header Tag"; }
        }

        public override string DisplayName
        {
            get { return "Header Tag"; }
        }

        public override string DefaultValue
        {
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "Contents of X-Header"; }
        }

        public override bool IsRequired
        {
            // Required with an empty default, like the X-Header name parameter.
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

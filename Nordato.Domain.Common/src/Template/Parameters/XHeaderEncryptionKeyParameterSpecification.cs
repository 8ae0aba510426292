/*
 * Defines the optional Content Encryption Key parameter, which is empty by default, has display
 * mode None and an unrestricted value. It is declared internal, so only code in this assembly can
 * reference the type directly.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    internal class XHeaderEncryptionKeyParameterSpecification : ParameterSpecification
    {
        #region Implementation Details

        public override Guid Id
        {
            // Parsed from the same constant on every read; LicensedFeatureManager uses this id as
            // its licensing key for the parameter.
            get { return Guid.Parse(@"7B6D0BFB-BDC5-4778-879F-8E4089C87E17"); }
        }

        public override string Name
        {
            get { return "Content Encryption Key"; }
        }

        public override string DisplayName
        {
            get { return "Content Encryption Key"; }
        }

        public override string DefaultValue
        {
            // The empty default leaves the parameter unset until a key is supplied.
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "When set, uses the supplied Key to encrypt the contents"; }
        }

        public override bool IsRequired
        {
            get { return false; }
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

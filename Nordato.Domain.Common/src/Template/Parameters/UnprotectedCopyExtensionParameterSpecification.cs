/*
 * Defines the optional Unprotected Copy Extension parameter. It defaults to ".unprotected", has
 * display mode None, an unrestricted value and no predefined values.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class UnprotectedCopyExtensionParameterSpecification : ParameterSpecification
    {
        #region Implementation Details

        public override Guid Id
        {
            // Parsed from the same constant on every read; LicensedFeatureManager uses this id as
            // its licensing key for the parameter.
            get { return Guid.Parse(@"BE39F005-C75C-4B9C-993E-A5B7553739F7"); }
        }

        public override string Name
        {
            get { return @"UnprotectedCopyExtension"; }
        }

        public override string DisplayName
        {
            get { return @"Unprotected Copy Extension"; }
        }

        public override string DefaultValue
        {
            // The leading dot is part of the value itself.
            get { return @".unprotected"; }
        }

        public override string Description
        {
            get { return @"Extension to apply to Decrypted copies of attachments, if enabled above"; }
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

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // Returns a new empty list on every read, never null.
            get { return new List<PredefinedValueSpecification>(); }
        }

        #endregion
    }
}

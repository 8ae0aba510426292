/*
 * Defines the required voting options parameter, which defaults to one acknowledgement option
 * text, has display mode None and an unrestricted value. It does not override PredefinedValues, so
 * the base ParameterSpecification value applies.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class VotingOptionsParameterSpecification : ParameterSpecification
    {
        #region Implementation Details

        public override Guid Id
        {
            // Parsed from the same constant on every read; LicensedFeatureManager uses this id as
            // its licensing key for the parameter.
            get { return Guid.Parse(@"426c71c4-d340-4b97-b3b0-a2cb0c993c76"); }
        }

        public override string Name
        {
            get { return @"Voting options"; }
        }

        public override string DisplayName
        {
            get { return @"Voting Options"; }
        }

        public override string DefaultValue
        {
            // The default is one literal option text, held as a plain string.
            get { return @"Acknowledge as understood"; }
        }

        public override string Description
        {
            get { return @"Acknowledgement options"; }
        }

        public override bool IsRequired
        {
            // Required, with a non-empty default, so it has a value from the start.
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

/*
 * Defines the optional Description parameter of a flag record: a fixed Guid, matching Name and
 * DisplayName, an empty default, Optional display mode and free-form text. Every getter returns a
 * constant, so the class holds no state.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class FlagDescriptionParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("BF3646ED-5B89-42FB-BEEA-C7A7F84A1878"); }
        }

        public override string Name
        {
            get { return "Description"; }
        }

        public override string DisplayName
        {
            get { return "Description"; }
        }

        public override string DefaultValue
        {
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "Description field contents for the flag record."; }
        }

        public override bool IsRequired
        {
            // The flag title and severity parameters are required, but this one is not, which
            // matches its Optional display mode.
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.Optional; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Free; }
        }
    }
}

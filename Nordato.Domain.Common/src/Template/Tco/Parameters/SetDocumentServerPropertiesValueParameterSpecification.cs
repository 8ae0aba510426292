/*
 * Describes the required parameter for the value to assign to the server property named by the
 * name parameter, with a fixed Guid, matching Name and DisplayName, an empty default, no display
 * mode and no value restriction.
 */
using System;

using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class SetDocumentServerPropertiesValueParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("A885DB76-07F5-42F0-9799-BF9A8F9E437E"); }
        }

        public override string Name
        {
            get { return "Server Property Value"; }
        }

        public override string DisplayName
        {
            get { return "Server Property Value"; }
        }

        public override string DefaultValue
        {
            // string.Empty rather than null, so reading the default never yields null.
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "The specified value to be assigned to the property name"; }
        }

        public override bool IsRequired
        {
            // Required like the name parameter, with the same empty default, so both entries must
            // be given for a non-empty name and value.
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.None; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.None; }
        }
    }
}

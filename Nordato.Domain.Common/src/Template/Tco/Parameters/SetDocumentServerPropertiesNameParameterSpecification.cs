/*
 * Describes a required parameter holding the name of the document server property to update, with
 * a fixed Guid, matching Name and DisplayName, an empty default, no display mode and no value
 * restriction.
 */
using System;

using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class SetDocumentServerPropertiesNameParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("1D743EE1-35E7-40E8-A554-D3B483D4A434"); }
        }

        public override string Name
        {
            get { return "Server Property Name"; }
        }

        public override string DisplayName
        {
            get { return "Server Property Name"; }
        }

        public override string DefaultValue
        {
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "The document server property name that will be updated"; }
        }

        public override bool IsRequired
        {
            // Required while its default is empty, so the default alone never supplies a non-empty
            // name.
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.None; }
        }

        public override ParameterValueRestriction ValueMode
        {
            // ParameterValueRestriction.None, so no restriction is declared on the values
            // accepted.
            get { return ParameterValueRestriction.None; }
        }
    }
}

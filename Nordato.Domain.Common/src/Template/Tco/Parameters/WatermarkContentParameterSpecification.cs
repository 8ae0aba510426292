/*
 * Describes the optional content parameter of the watermark action, with a fixed Guid, Name and
 * DisplayName both set to Content, an empty default, no display mode and no value restriction.
 */
using System;

using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class WatermarkContentParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("2E796B2A-F1EA-4F95-80D3-273C0372886C"); }
        }

        public override string Name
        {
            get { return "Content"; }
        }

        public override string DisplayName
        {
            get { return "Content"; }
        }

        public override string DefaultValue
        {
            // An empty string, not null, as the default.
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "The watermark that will be inserted"; }
        }

        public override bool IsRequired
        {
            // Optional, unlike the server property parameters, so it may be left at its empty
            // default.
            get { return false; }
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

/*
 * Describes the optional RequestPermissionURL parameter. It is a free-text, value-only field with
 * an empty default and no predefined choices.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class RequestPermissionUrlParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("75f23206-66fa-4948-9b0a-bbb812f5572f"); }
        }

        public override string Name
        {
            // The key uses the all-caps "URL" spelling, while DisplayName spaces the words out.
            get { return "RequestPermissionURL"; }
        }

        public override string DisplayName
        {
            get { return "Request Permission URL"; }
        }

        public override string DefaultValue
        {
            get { return String.Empty; }
        }

        public override string Description
        {
            get { return "Users can request additional permissions from"; }
        }

        public override bool IsRequired { get { return false; } }

        /// <summary>
        /// FreeText mode with ValueOnly restriction, and no PredefinedValues override, so this
        /// class offers no choice list and does no URL checks.
        /// </summary>
        public override UiDisplayMode DisplayMode { get { return UiDisplayMode.FreeText; } }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.ValueOnly; }
        }
    }
}

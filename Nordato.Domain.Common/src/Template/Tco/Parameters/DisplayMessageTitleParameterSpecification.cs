/*
 * Describes the required title of an alert shown to the user, a free-text value entered in a text
 * box; every property returns a constant.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DisplayMessageTitleParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            // Parsed from the same literal on each read, so every instance yields an equal Id.
            get { return Guid.Parse("BA12805F-659D-426C-BBE2-5E0D5F8D9EBA"); }
        }

        public override string Name
        {
            get { return "Title"; }
        }

        public override string DisplayName
        {
            get { return "Title"; }
        }

        public override string DefaultValue
        {
            // Required while the default is empty, so the title has to be supplied rather than
            // taken from the default.
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "Title of the alert to display to the user."; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override Types.UiDisplayMode DisplayMode
        {
            get { return Types.UiDisplayMode.TextBox; }
        }

        public override Types.Api.ParameterValueRestriction ValueMode
        {
            get { return Types.Api.ParameterValueRestriction.FreeText; }
        }
    }
}

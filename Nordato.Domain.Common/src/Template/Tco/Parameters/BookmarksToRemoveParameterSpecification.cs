/*
 * Describes a required free-text parameter holding a semicolon-separated list of bookmarks,
 * entered in a single text box; every property returns a constant.
 */
using System;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class BookmarksToRemoveParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("A826C093-F168-4DF3-AD39-FF4D9FC1542A"); }
        }

        public override string Name
        {
            get { return "Bookmarks To Remove"; }
        }

        public override string DisplayName
        {
            get { return "Bookmarks To Remove"; }
        }

        public override string DefaultValue
        {
            // Defaults to an empty string; the class does not split or check the list, so a value
            // like "A;B" stays one string here.
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "The bookmarks to remove list separated by semicolons"; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.TextBox; }
        }

        public override Types.Api.ParameterValueRestriction ValueMode
        {
            get { return Types.Api.ParameterValueRestriction.FreeText; }
        }
    }
}

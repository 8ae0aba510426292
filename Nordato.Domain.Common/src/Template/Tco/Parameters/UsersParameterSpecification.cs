/*
 * Describes a required free-text parameter holding a semicolon-separated list of users, entered in
 * a multi-line text area; every property returns a constant.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class UsersParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("581b1c85-9804-4df3-a36d-00ea791a3b0a"); }
        }

        public override string Name
        {
            get { return "Users"; }
        }

        public override string DisplayName
        {
            get { return "Users"; }
        }

        public override string DefaultValue
        {
            // Defaults to an empty string; no splitting on ";" or format check happens in this
            // class, so the whole entry stays one string.
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "Enter the email addresses of users separated by semicolon (;)"; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override Types.UiDisplayMode DisplayMode
        {
            get { return Types.UiDisplayMode.TextArea; }
        }

        public override Types.Api.ParameterValueRestriction ValueMode
        {
            get { return Types.Api.ParameterValueRestriction.FreeText; }
        }
    }
}

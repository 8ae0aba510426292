/*
 * Declares a required text parameter holding the keyword to add, which the description says may be
 * plain text or a document property. It has an empty default and no UI display mode.
 */
using System;

using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class KeywordsTagParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("09ABD3AA-9F42-4EB3-954C-EA3F2225AF72"); }
        }

        public override string Name
        {
            get { return "Keyword"; }
        }

        public override string DisplayName
        {
            get { return "Keyword"; }
        }

        public override string DefaultValue
        {
            get { return String.Empty; }
        }

        public override string Description
        {
            get { return "Plain text or document property to be added as Keyword."; }
        }

        public override bool IsRequired
        {
            // The parameter is required yet defaults to String.Empty, so one left untouched
            // carries an empty keyword.
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.None; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Text; }
        }

        #endregion
    }
}

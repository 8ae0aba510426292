/*
 * Declares a required text parameter holding the portion mark to use, with no UI display mode.
 * PortionMarkTagPositionParameterSpecification states where the mark is placed.
 */
using System;

using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class PortionMarkTagParameterSpecification : ParameterSpecification
    {
        #region Overrides of ParameterSpecification

        public override Guid Id
        {
            get { return Guid.Parse("C4723D1A-4ECE-4D8A-A837-7F30F0B6B524"); }
        }

        public override string Name
        {
            get { return "Portion Mark Formatting"; }
        }

        public override string DisplayName
        {
            get { return "Portion Mark Formatting"; }
        }

        public override string DefaultValue
        {
            // The default is String.Empty even though the parameter is required, so a value left
            // unset is an empty mark.
            get { return String.Empty; }
        }

        public override string Description
        {
            get { return "The Portion Mark that will be used"; }
        }

        public override bool IsRequired
        {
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

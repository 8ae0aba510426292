/*
 * Describes an optional parameter for a detailed message shown to the user, edited as HTML and
 * kept as free text; each property is a constant.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DisplayMessageParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("785C8049-B3A0-4AFD-AF92-8B446CDB3C2B"); }
        }

        public override string Name
        {
            // The Name "Message" is also used by DisplayTaskPaneAlertParameterSpecification, so
            // the Id, not the Name, tells the two apart; DisplayName gives this one a different
            // label.
            get { return "Message"; }
        }

        public override string DisplayName
        {
            get { return "Detailed Description"; }
        }

        public override string DefaultValue
        {
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "Detailed description to display to the user."; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override Types.UiDisplayMode DisplayMode
        {
            get { return Types.UiDisplayMode.Html; }
        }

        public override Types.Api.ParameterValueRestriction ValueMode
        {
            get { return Types.Api.ParameterValueRestriction.FreeText; }
        }
    }
}

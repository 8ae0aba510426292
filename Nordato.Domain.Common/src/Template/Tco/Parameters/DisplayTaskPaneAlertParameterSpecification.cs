/*
 * Describes an optional HTML parameter for task-pane alert content, stored as free text; every
 * property returns a constant.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DisplayTaskPaneAlertParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("5F2134BE-6D05-41C4-91BA-D83EF2278F37"); }
        }

        public override string Name
        {
            // Shares the Name "Message" with DisplayMessageParameterSpecification; only the Id and
            // DisplayName differ, so the Id is what tells them apart.
            get { return "Message"; }
        }

        public override string DisplayName
        {
            get { return "HTML Content"; }
        }

        public override string DefaultValue
        {
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return "Contents to be displayed (can be empty)."; }
        }

        public override bool IsRequired
        {
            // Optional with an empty default, in line with its description that the content may be
            // empty.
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

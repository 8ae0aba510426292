/*
 * Describes an optional numeric parameter for the inside top margin of the text area in points,
 * entered as free text in a numeric text box; every property is a constant.
 */
using System;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsContentTopMarginParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("B837FD70-7E60-4013-BEE6-78A456D87FCF"); }
        }

        public override string Name
        {
            get { return "Content Area Inside Top Margin"; }
        }

        public override string DisplayName
        {
            get { return "Content Area Inside Top Margin"; }
        }

        public override string DefaultValue
        {
            // Default "3.6" is text, the same as the inside bottom margin; nothing here parses or
            // limits it, so a value like "-1" is not rejected by this class.
            get { return "3.6"; }
        }

        public override string Description
        {
            get { return "Specifies the inside top margin of the text area in points."; }
        }

        public override bool IsRequired
        {
            get { return false; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.NumericTextBox; }
        }

        public override Types.Api.ParameterValueRestriction ValueMode
        {
            get { return Types.Api.ParameterValueRestriction.FreeText; }
        }
    }
}

/*
 * Describes an optional numeric parameter for the inside bottom margin of the document-markings
 * text area in points, entered as free text in a numeric text box; every property is a constant.
 */
using System;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsContentBottomMarginParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("47C70DFC-8B0A-45B5-8DF5-020576EFA8B5"); }
        }

        public override string Name
        {
            get { return "Content Area Inside Bottom Margin"; }
        }

        public override string DisplayName
        {
            get { return "Content Area Inside Bottom Margin"; }
        }

        public override string DefaultValue
        {
            // Default "3.6" is text and matches the inside top margin default; nothing here parses
            // it or limits its range, so a value such as "-1" is not rejected by this class.
            get { return "3.6"; }
        }

        public override string Description
        {
            get { return "Specifies the inside bottom margin of the text area in points."; }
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

/*
 * Describes an optional numeric parameter for the absolute horizontal position of the content area
 * in points, entered as free text in a numeric text box; each property is a constant.
 */
using System;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class DocumentMarkingsHorizontalPositionParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("CA0ACC42-01CB-421C-9BD2-4ED379AE8249"); }
        }

        public override string Name
        {
            get { return "Absolute Horizontal Position"; }
        }

        public override string DisplayName
        {
            get { return "Absolute Horizontal Position"; }
        }

        public override string DefaultValue
        {
            // Defaults to the string "0"; the description ties the value to absolute positioning,
            // but no such condition is checked in this class, and the text is neither parsed nor
            // bounded.
            get { return "0"; }
        }

        public override string Description
        {
            get { return "Specifies the horizontal position of the content area when position is set to absolute in points."; }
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

/*
 * Describes the hidden PowerPoint Vertical Position parameter. It is an offset measured from the
 * slide's top or bottom edge and mirrors the horizontal spec with a "0" default, value-only input
 * and no choices.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class HeaderFooterVerticalPositionPowerPointParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("ACFEFE73-0249-47CB-B1A7-2CCFE0F70EA8"); }
        }

        public override string Name
        {
            // As with the horizontal spec, the key carries spaces and equals DisplayName.
            get { return "PowerPoint Vertical Position"; }
        }

        public override string DisplayName
        {
            get { return "PowerPoint Vertical Position"; }
        }

        public override string DefaultValue
        {
            // The default is the string "0", the same as its horizontal counterpart.
            get { return "0"; }
        }

        public override string Description
        {
            get { return "Specifies the vertical position content relative to the top or bottom edge of the slide when content added by the first slide location setting."; }
        }

        public override bool IsRequired { get { return false; } }

        /// <summary>
        /// The Hidden mode matches the horizontal position spec, so the two are configured as a
        /// pair.
        /// </summary>
        public override UiDisplayMode DisplayMode { get { return UiDisplayMode.Hidden; } }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.ValueOnly; }
        }
    }
}

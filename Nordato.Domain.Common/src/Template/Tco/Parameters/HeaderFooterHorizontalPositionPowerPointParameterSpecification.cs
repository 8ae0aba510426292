/*
 * Describes the hidden PowerPoint Horizontal Position parameter. It is an offset for left- or
 * right-aligned content measured from the slide's left or right edge, with a default of "0",
 * value-only input and no choices.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class HeaderFooterHorizontalPositionPowerPointParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("2D4C6D4F-F8BB-4060-B50D-F57FA15AE3C4"); }
        }

        public override string Name
        {
            // Name and DisplayName are the same spaced string, unlike the compact keys such as
            // "CopyContent" used by most parameters here.
            get { return "PowerPoint Horizontal Position"; }
        }

        public override string DisplayName
        {
            get { return "PowerPoint Horizontal Position"; }
        }

        public override string DefaultValue
        {
            // The default is the text "0", not a number. Any numeric meaning is left to whatever
            // reads the value.
            get { return "0"; }
        }

        public override string Description
        {
            get { return "Specifies in the position of the left or right aligned content relative to the left or right edge of the slide when content added by the first slide location setting."; }
        }

        public override bool IsRequired { get { return false; } }

        /// <summary>
        /// Hidden mode and the "0" default match the vertical-position spec, which is its
        /// counterpart.
        /// </summary>
        public override UiDisplayMode DisplayMode { get { return UiDisplayMode.Hidden; } }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.ValueOnly; }
        }
    }
}

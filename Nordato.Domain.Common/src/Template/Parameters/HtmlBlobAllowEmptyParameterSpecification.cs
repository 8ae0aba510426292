/*
 * Describes an optional long-string parameter for HTML content that may be left empty. It is the
 * optional counterpart of HtmlBlobParameterSpecification.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;


namespace Nordato.Domain.Common.Template.Parameters
{
    public class HtmlBlobAllowEmptyParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("DD990691-382B-4CF6-9C22-4DCD45AC0CF0");
        /// <summary>
        /// The Name adds "(allow empty)" to the HtmlBlobParameterSpecification name, but
        /// DisplayName is the same "HTML Content", so both carry the same label.
        /// </summary>
        public override string Name => "HTML Content (allow empty)";
        public override string DisplayName => "HTML Content";
        public override string DefaultValue => string.Empty;
        public override string Description => "Contents to be displayed (can be empty).";
        public override bool IsRequired => false;
        public override UiDisplayMode DisplayMode => UiDisplayMode.LongString;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
    }
}

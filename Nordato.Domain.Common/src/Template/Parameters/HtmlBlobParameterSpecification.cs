/*
 * Describes a required long-string parameter for HTML content with an empty default. Compared with
 * HtmlBlobAllowEmptyParameterSpecification, only Id, Name, Description and IsRequired differ.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;


namespace Nordato.Domain.Common.Template.Parameters
{
    public class HtmlBlobParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("8a6ade98-06b9-4543-8b3d-c37290ec3dc2");
        public override string Name => "HTML Content";
        public override string DisplayName => "HTML Content";
        public override string DefaultValue => string.Empty;
        public override string Description => "Contents to be displayed.";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.LongString;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
    }
}

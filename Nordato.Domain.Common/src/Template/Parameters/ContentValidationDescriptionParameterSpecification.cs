/*
 * Describes a required plain-text parameter for the message shown when content validation finds
 * restricted content; it has an empty default.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class ContentValidationDescriptionParameterSpecification : ParameterSpecification
    {
        /// <summary>
        /// The Id is written in upper-case hex. Guid.Parse ignores case, so it yields the same Guid
        /// as the lower-case form.
        /// </summary>
        public override Guid Id => Guid.Parse("EA06B968-9CF7-40E5-88A2-41BE56A743D1");
        public override string Name => "Description";
        public override string DisplayName => "Description";
        public override string DefaultValue => string.Empty;
        public override string Description => "The message to display to the user when Content Validation has found restricted content.";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.Text;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
    }
}

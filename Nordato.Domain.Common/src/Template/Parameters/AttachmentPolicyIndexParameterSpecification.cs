/*
 * Describes a required, view-only text parameter that holds the index of an attachment violating
 * policy, as a fixed set of ParameterSpecification overrides.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;


namespace Nordato.Domain.Common.Template.Parameters
{
    public class AttachmentPolicyIndexParameterSpecification : ParameterSpecification
    {
        public override Guid Id => Guid.Parse("319c816f-6fdc-41f8-abf7-ba9643dda07c");
        public override string Name => "AttachmentIndex";
        public override string DisplayName => "Attachment Index";
        /// <summary>
        /// The default is the bracketed text [Message.Attachment.Index] rather than a number, and
        /// with ValueMode Text the value stays a string.
        /// </summary>
        public override string DefaultValue => "[Message.Attachment.Index]";
        public override string Description => "The index of the attachment violating policy";
        public override bool IsRequired => true;
        public override UiDisplayMode DisplayMode => UiDisplayMode.ViewOnly;
        public override ParameterValueRestriction ValueMode => ParameterValueRestriction.Text;
    }
}

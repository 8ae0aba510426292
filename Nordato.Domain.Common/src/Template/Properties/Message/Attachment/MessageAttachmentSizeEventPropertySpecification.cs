/*
 * Declares the attachment size property, whose local name SizeKB carries the kilobyte unit also
 * stated in the description.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.Attachment
{
    public class MessageAttachmentSizeEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Forwards the parent to the base constructor.
        /// </summary>
        public MessageAttachmentSizeEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("64215CE0-B02B-448D-91F7-9BDCDF8838DC");
        public override string LocalName => "SizeKB";
        public override string Description => "The size of the attachment in KB";
    }
}

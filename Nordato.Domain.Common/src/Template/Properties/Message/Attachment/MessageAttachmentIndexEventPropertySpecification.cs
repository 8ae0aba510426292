/*
 * Declares the attachment index property with a fixed Id, local name and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.Attachment
{
    public class MessageAttachmentIndexEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Passes the parent to the base constructor.
        /// </summary>
        public MessageAttachmentIndexEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("E021342D-7B78-4C8D-8E6C-7370E3569EBF");
        public override string LocalName => "Index";
        public override string Description => "The index of the attachment";
    }
}

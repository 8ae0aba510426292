/*
 * Declares the attachment type property, which holds the file extension, with a fixed Id and name.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.Attachment
{
    public class MessageAttachmentTypeEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The parent is passed to the base constructor.
        /// </summary>
        public MessageAttachmentTypeEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("65292C0E-88EB-41A3-8C19-97C1245472F2");
        public override string LocalName => "Type";
        public override string Description => "The type (file extension) of the attachment";
    }
}

/*
 * Declares the attachment file name property, which holds the name without its directory, with a
 * fixed Id.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.Attachment
{
    public class MessageAttachmentFileNameEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Forwards the parent to the base class.
        /// </summary>
        public MessageAttachmentFileNameEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        /// <summary>
        /// Parsed from a constant on every read.
        /// </summary>
        public override Guid Id => Guid.Parse("CC13F2A6-9F4E-429D-A5C9-4E9F0666D8D9");
        public override string LocalName => "FileName";
        public override string Description => "The file name (not including directory) of the attachment";
    }
}

/*
 * Declares the attachment path property, the full path of the attachment's temporary copy, with a
 * fixed Id.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.Attachment
{
    public class MessageAttachmentPathEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The parent goes straight to the base constructor.
        /// </summary>
        public MessageAttachmentPathEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("6193B39E-D61B-4D1D-B151-E847150216D3");
        public override string LocalName => "Path";
        public override string Description => "The full path to the temporary copy of the attachment";
    }
}

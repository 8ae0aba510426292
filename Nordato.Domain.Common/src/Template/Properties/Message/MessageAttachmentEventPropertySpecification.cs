/*
 * Defines the multi-valued Attachment composite, whose entries each describe one attachment of a
 * message. Its SubProperties getter builds the whole attachment subtree: fourteen children, each
 * given this node as parent, one of which, Document, is itself a composite with six children of
 * its own. Licensing at this level is AttachmentChecking, while the Document and MSOfficeCustom
 * children declare the narrower AttachmentMetadataChecking feature.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Properties.Message.Attachment;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageAttachmentEventPropertySpecification : EventPropertySpecification
    {
        public MessageAttachmentEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "59257692-DDA2-481F-B016-F7D0AFEBF054" ); }
        }
        public override string LocalName
        {
            get
            {
                return "Attachment";
            }
        }
        public override string Description
        {
            get { return "Attachments of the email message"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Composite; }
        }
        /// <summary>
        /// True here, as on the Recipient composite, while Sender keeps the base value.
        /// </summary>
        public override bool IsMultiValued
        {
            get { return true; }
        }
        public override IList<EventPropertySpecification> SubProperties
        {
            // Every read allocates a fresh list and fourteen new child objects, including a whole
            // new Document subtree. Code that walks the tree repeatedly pays that cost each time
            // and cannot rely on reference identity between two reads.
            get { return new List<EventPropertySpecification>()
            {
               new MessageAttachmentFileNameEventPropertySpecification(this),
               new MessageAttachmentTypeEventPropertySpecification(this),
               new MessageAttachmentPathEventPropertySpecification(this),
               new MessageAttachmentSizeEventPropertySpecification(this),
                new MessageAttachmentIndexEventPropertySpecification(this),
               new MessageAttachmentHasMetadataEventPropertySpecification(this),
               new MessageAttachmentHasErrorEventPropertySpecification(this),
                new MessageAttachmentMetadataEventPropertySpecification(this),
                new MessageAttachmentDocumentEventPropertySpecification(this),
                new MessageAttachmentMSOfficeCustomEventPropertySpecification(this),
                new MessageAttachmentIsOfficeDocEventPropertySpecification(this),
                new MessageAttachmentIsPasswordProtectedEventPropertySpecification(this),
                new MessageAttachmentIsPasswordProtectedOfficeDocEventPropertySpecification(this),
                new MessageAttachmentExcelHasHiddenContentEventPropertySpecification(this)
            }; }
        }
        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>() { ProductFeature.AttachmentChecking }; }
        }
    }
}

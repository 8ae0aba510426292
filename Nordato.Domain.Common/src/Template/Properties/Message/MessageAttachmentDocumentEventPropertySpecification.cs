/*
 * Defines the composite Document node that the Attachment composite creates, grouping six
 * document-metadata leaves. Each leaf is constructed with this instance as its parent, so the base
 * constructor links every child back to this node. The node is gated by AttachmentMetadataChecking
 * rather than the plain AttachmentChecking that its parent declares.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageAttachmentDocumentEventPropertySpecification : EventPropertySpecification
    {
        public MessageAttachmentDocumentEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "A9662C9F-0F9F-440C-A165-18C837B239DA" ); }
        }
        public override string LocalName
        {
            get
            {
                return "Document";
            }
        }
        public override string Description
        {
            get { return "Document properties of the email message's attachment"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Composite; }
        }
        public override IList<EventPropertySpecification> SubProperties
        {
            // The list and its six children are created anew on each read, so two reads never
            // return the same child objects, and the order written here is the order callers
            // receive.
            get { return new List<EventPropertySpecification>()
            {
               new DocumentAuthorEventPropertySpecification(this),
               new DocumentCategoryEventPropertySpecification(this),
               new DocumentCommentsEventPropertySpecification(this),
               new DocumentKeywordsEventPropertySpecification(this),
               new DocumentSubjectEventPropertySpecification(this),
               new DocumentTitleEventPropertySpecification(this)
            }; }
        }
        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>() { ProductFeature.AttachmentMetadataChecking }; }
        }
    }
}

/*
 * Describes a message's count of attachments with errors as a child property of a message. It ties
 * the property to the AttachmentChecking product feature and keeps the base value type and
 * predefined values.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageAttachmentErrorCountEventPropertySpecification : EventPropertySpecification
    {
        public MessageAttachmentErrorCountEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("8CA87C41-E27F-4323-A965-DDF9C74143D8"); }
        }

        public override string LocalName
        {
            get { return "AttachmentErrorCount"; }
        }

        public override string Description
        {
            get { return "The total number of attachments with errors"; }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get
            {
                // A new single-item list is returned on each read, so callers may change it
                // without affecting other readers.
                return new List<ProductFeature>()
                {
                    ProductFeature.AttachmentChecking
                };
            }
        }
    }
}

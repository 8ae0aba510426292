/*
 * Defines a leaf property in the message template tree for the total attachment count. It supplies
 * a fixed identifier, a name, a description and the AttachmentChecking licensing feature, and
 * leaves the value type to the base class.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageAttachmentCountEventPropertySpecification : EventPropertySpecification
    {
        public MessageAttachmentCountEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            // Guid.Parse runs on every read of Id, but the literal is fixed, so every instance
            // reports the same identifier.
            get { return System.Guid.Parse( "F00FAF0C-60AD-4E26-8834-E7B8F439CC89" ); }
        }
        public override string LocalName
        {
            get
            {
                return "AttachmentCount";
            }
        }
        public override string Description
        {
            get { return "The total number of attachments"; }
        }
        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // A new one-item list is built on every read.
            get { return new List<ProductFeature>() { ProductFeature.AttachmentChecking }; }
        }
    }
}

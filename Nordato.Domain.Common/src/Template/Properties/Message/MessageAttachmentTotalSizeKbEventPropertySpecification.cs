/*
 * Defines a leaf property for the summed size of all attachments in kilobytes, with a fixed
 * identifier and the AttachmentChecking feature; the value type is left to the base class.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageAttachmentTotalSizeKbEventPropertySpecification : EventPropertySpecification
    {
        public MessageAttachmentTotalSizeKbEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "AD7B0F56-4598-423B-AAFE-49C1E027CA62" ); }
        }
        public override string LocalName
        {
            get
            {
                // This node is not one of the Attachment composite's fourteen children.
                return "AttachmentTotalSizeKB";
            }
        }
        public override string Description
        {
            get { return "The total size of all attachments in KB"; }
        }
        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>() { ProductFeature.AttachmentChecking }; }
        }
    }
}

/*
 * Defines the MSOfficeCustom composite among the attachment's children. It lists no fixed children
 * of its own and is marked as a flexible property, and it is gated by AttachmentMetadataChecking,
 * the same feature as the Document composite created beside it.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Properties.Message.Attachment;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageAttachmentMSOfficeCustomEventPropertySpecification : EventPropertySpecification
    {
        public MessageAttachmentMSOfficeCustomEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "2BD6940B-44EF-44D6-A9F8-AD9077CF7647" ); }
        }
        public override string LocalName
        {
            get
            {
                return "MSOfficeCustom";
            }
        }
        public override string Description
        {
            get { return "Microsoft Office (TM) custom document properties, when available"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Composite; }
        }
        /// <summary>
        /// True here, as on the UserProperty node; these two are the only flexible composites among
        /// these message properties, and neither overrides SubProperties.
        /// </summary>
        public override bool IsFlexibleProperty
        {
            get { return true; }
        }
        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>() { ProductFeature.AttachmentMetadataChecking }; }
        }
    }
}

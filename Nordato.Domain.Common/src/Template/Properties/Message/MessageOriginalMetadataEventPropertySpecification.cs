/*
 * Defines the OriginalMetadata composite for the classification carried over from the message
 * being replied to or forwarded. Its shape matches Metadata: a schema merge point with no fixed
 * children, gated by TmiMetadata. Its own identifier and name keep the two nodes apart.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Properties.Message.Attachment;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageOriginalMetadataEventPropertySpecification : EventPropertySpecification
    {
        public MessageOriginalMetadataEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "C6561A86-D330-4E01-94D9-5F5C6B436E57" ); }
        }
        public override string LocalName
        {
            get
            {
                return "OriginalMetadata";
            }
        }
        public override string Description
        {
            get { return "Original message classification if message was a reply or forward"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Composite; }
        }
        /// <summary>
        /// Kept true to match Metadata, so both classification nodes carry the same flag.
        /// </summary>
        public override bool IsSchemaMergePoint
        {
            get { return true; }
        }
        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>() { ProductFeature.TmiMetadata }; }
        }
    }
}

/*
 * Defines the Metadata composite that holds the message classification. It hard-codes no
 * SubProperties and instead sets IsSchemaMergePoint, and it is gated by TmiMetadata like the
 * HasMetadata flag.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Properties.Message.Attachment;
using Nordato.Domain.Types.Licensing;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageMetadataEventPropertySpecification : EventPropertySpecification
    {
        public MessageMetadataEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "1007151E-A596-4008-A371-6C259C0A5056" ); }
        }
        public override string LocalName
        {
            get
            {
                return "Metadata";
            }
        }
        public override string Description
        {
            get { return "Message classification"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Composite; }
        }
        /// <summary>
        /// True here and on OriginalMetadata; these two are the only schema merge points among
        /// these message properties, and neither defines children in its own class.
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

/*
 * Describes the original sender of a reply or forward as a container property with no value type.
 * It exposes three children, for address, domain and display name. It is tied to the
 * TrustedDomains product feature.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Properties.Message.OriginalSender;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    /// <summary>
    /// The class is internal, so code outside this assembly reaches it only through a parent's
    /// SubProperties list, typed as the base class.
    /// </summary>
    internal class MessageOriginalSenderEventPropertySpecification : EventPropertySpecification
    {
        public MessageOriginalSenderEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("DD24B4C2-4C7A-459A-9129-5BBD731B10C0"); }
        }

        public override string LocalName
        {
            get { return "OriginalSender"; }
        }

        public override string Description
        {
            get { return "Original message sender if message is a reply or forward"; }
        }

        public override PropertyType PropertyType
        {
            // The value type is Undefined because the data is carried by the three child
            // properties, not by this node.
            get { return PropertyType.Undefined; }
        }

        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                // Each read builds new children, each with this instance as its parent. The nested
                // specifications are recreated every time.
                return new List<EventPropertySpecification>()
                {
                    new MessageOriginalSenderAddressEventPropertySpecification(this),
                    new MessageOriginalSenderDomainEventPropertySpecification(this),
                    new MessageOriginalSenderDisplayNameEventPropertySpecification(this)
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // The feature list is also new on each read and holds a single entry.
            get { return new List<ProductFeature> { ProductFeature.TrustedDomains }; }
        }
    }
}

/*
 * Defines the single Sender composite with three children: address, domain and display name, each
 * given this node as parent. Unlike Recipient it does not override IsMultiValued, and it is gated
 * by the same TrustedDomains feature.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Properties.Message.Sender;
using Nordato.Domain.Types.Licensing;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageSenderEventPropertySpecification : EventPropertySpecification
    {
        public MessageSenderEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "C09A69B2-161B-45EC-BE63-112CDE4BD84E" ); }
        }
        public override string LocalName
        {
            get
            {
                return "Sender";
            }
        }
        public override string Description
        {
            get { return "Sender properties"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Composite; }
        }
        public override IList<EventPropertySpecification> SubProperties
        {
            // The three children are rebuilt on every read. Their LocalNames, Address, Domain and
            // DisplayName, also appear under Recipient and among the OriginalSender leaves, so
            // only the parent chain or the Id tells them apart.
            get { return new List<EventPropertySpecification>()
            {
               new MessageSenderAddressEventPropertySpecification(this),
               new MessageSenderDomainEventPropertySpecification(this),
               new MessageSenderDisplayNameEventPropertySpecification(this)
            }; }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>() { ProductFeature.TrustedDomains }; }
        }
    }
}

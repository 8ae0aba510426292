/*
 * Defines the multi-valued Recipient composite, with one entry per recipient. Its five children
 * describe the address, display name, domain, recipient type and distribution-list status. Each
 * child is created with this node as parent, and the composite is licensed by TrustedDomains.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Properties.Message.Recipient;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageRecipientEventPropertySpecification : EventPropertySpecification
    {
        public MessageRecipientEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "6D5BB5AE-CB0F-4745-92DC-839C71C4DB1C" ); }
        }
        public override string LocalName
        {
            get
            {
                return "Recipient";
            }
        }
        public override string Description
        {
            get { return "Recipients of the email message"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Composite; }
        }
        /// <summary>
        /// True here; the Sender composite keeps the base value instead.
        /// </summary>
        public override bool IsMultiValued
        {
            get { return true; }
        }
        public override IList<EventPropertySpecification> SubProperties
        {
            // A fresh list with five new children is built on each read. The IsDistributionList
            // child is an internal class, so other assemblies cannot construct it and see it only
            // through this list.
            get { return new List<EventPropertySpecification>()
            {
               new MessageRecipientAddressEventPropertySpecification(this),
               new MessageRecipientDisplayNameEventPropertySpecification(this),
               new MessageRecipientDomainEventPropertySpecification(this),
               new MessageRecipientRecipientTypeEventPropertySpecification(this),
               new MessageRecipientIsDistributionListEventPropertySpecification(this)
            }; }
        }
        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>() { ProductFeature.TrustedDomains }; }
        }
    }
}

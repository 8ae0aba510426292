/*
 * Defines the Domain leaf of the sender, the second child the Sender composite builds. Like the
 * recipient Domain leaf, it only names and describes the value and holds no rule for extracting it
 * from the address.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.Sender
{
    public class MessageSenderDomainEventPropertySpecification : EventPropertySpecification
    {
        public MessageSenderDomainEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "32510747-CB8A-41E3-AD42-05715B822654" ); }
        }
        public override string LocalName
        {
            get
            {
                return "Domain";
            }
        }

        public override string Description
        {
            get
            {
                return "The domain portion of the SMTP address, e.g. domain.com";
            }
        }
    }
}

/*
 * Defines the Address leaf of one recipient entry. The Recipient composite creates it with that
 * node as parent, so each value sits under a single recipient entry rather than on the message as
 * a whole.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.Recipient
{
    public class MessageRecipientAddressEventPropertySpecification : EventPropertySpecification
    {
        public MessageRecipientAddressEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "E155CE2C-07D0-40D1-8601-8F91C4BD2FDE" ); }
        }
        public override string LocalName
        {
            get
            {
                return "Address";
            }
        }

        public override string Description
        {
            get
            {
                return "The SMTP address of the recipient, e.g. user@domain.com";
            }
        }
    }
}

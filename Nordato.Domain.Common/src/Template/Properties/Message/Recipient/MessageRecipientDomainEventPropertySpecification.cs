/*
 * Defines the Domain leaf of a recipient entry. It describes the part of the address after the at
 * sign, but this class holds only the name and description, not any rule that splits the address.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.Recipient
{
    public class MessageRecipientDomainEventPropertySpecification : EventPropertySpecification
    {
        public MessageRecipientDomainEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "DB011DB4-04D9-4757-AFD5-A04CD1E2A37A" ); }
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

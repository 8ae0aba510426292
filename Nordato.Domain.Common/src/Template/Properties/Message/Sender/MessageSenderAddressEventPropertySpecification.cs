/*
 * Defines the Address leaf that the Sender composite creates as its first child, passing itself as
 * parent. Its name and description match the OriginalSender Address leaf; only the identifier
 * differs.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.Sender
{
    public class MessageSenderAddressEventPropertySpecification : EventPropertySpecification
    {
        public MessageSenderAddressEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "991B03C9-D35D-4EB0-9DA9-FD505697DC2B" ); }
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
                return "The SMTP address, e.g. 'firstname.lastname@domain.com'";
            }
        }
    }
}

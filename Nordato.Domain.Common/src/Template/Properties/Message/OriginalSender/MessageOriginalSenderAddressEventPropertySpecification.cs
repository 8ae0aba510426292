/*
 * Defines the Address leaf in the OriginalSender group. It shares its LocalName and description
 * with the Sender Address leaf but has a different identifier, so the two stay distinct.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.OriginalSender
{
    public class MessageOriginalSenderAddressEventPropertySpecification : EventPropertySpecification
    {
        public MessageOriginalSenderAddressEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "B251E8AB-A27E-4072-81A2-38A59C60FB35" ); }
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

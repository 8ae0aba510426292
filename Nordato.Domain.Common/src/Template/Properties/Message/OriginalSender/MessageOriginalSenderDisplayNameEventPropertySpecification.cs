/*
 * Defines the DisplayName leaf of the original sender. It reads the same as the Sender DisplayName
 * leaf except for its fixed identifier, which is what separates the two.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.OriginalSender
{
    public class MessageOriginalSenderDisplayNameEventPropertySpecification : EventPropertySpecification
    {
        public MessageOriginalSenderDisplayNameEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "E20AC547-0556-45D5-AFC3-EB69BE965F45" ); }
        }
        public override string LocalName
        {
            get
            {
                return "DisplayName";
            }
        }

        public override string Description
        {
            get
            {
                return "The display name, e.g. 'Firstname Lastname'";
            }
        }
    }
}

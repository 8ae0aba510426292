/*
 * Defines the DisplayName leaf of the sender, built last among the Sender composite's three
 * children. Only its fixed identifier separates it from the OriginalSender DisplayName leaf, which
 * carries the same name and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.Sender
{
    public class MessageSenderDisplayNameEventPropertySpecification : EventPropertySpecification
    {
        public MessageSenderDisplayNameEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "6141AE52-2A2F-4A51-8A8D-A5BB40A45F7F" ); }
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

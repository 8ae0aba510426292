/*
 * Defines the DisplayName leaf of a recipient entry, one of the five children the Recipient
 * composite builds; it overrides only its identifier, name and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.Recipient
{
    public class MessageRecipientDisplayNameEventPropertySpecification : EventPropertySpecification
    {
        public MessageRecipientDisplayNameEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "E555889C-0AF3-495E-BABC-A577933F3F5F" ); }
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
                return "The display name of the recipient, e.g. 'Firstname Lastname'";
            }
        }
    }
}

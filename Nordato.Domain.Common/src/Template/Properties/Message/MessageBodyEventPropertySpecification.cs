/*
 * Defines the leaf for the message body text with only an identifier, a name and a description;
 * the value type, multiplicity and licensing features stay at whatever the base class supplies.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageBodyEventPropertySpecification : EventPropertySpecification
    {
        public MessageBodyEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "8B7152F5-1336-4E17-8A2F-1EA60D1007D1" ); }
        }
        public override string LocalName
        {
            get
            {
                return "Body";
            }
        }
        public override string Description
        {
            get { return "Body of the email message"; }
        }
    }
}

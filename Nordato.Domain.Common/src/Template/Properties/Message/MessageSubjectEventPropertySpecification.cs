/*
 * Defines the leaf for the message subject line with a fixed identifier, name and description; its
 * value type and licensing features are left to the base class.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageSubjectEventPropertySpecification : EventPropertySpecification
    {
        public MessageSubjectEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "0AD2ADBF-7A29-4F05-B23D-4DB5713AF428" ); }
        }
        public override string LocalName
        {
            get
            {
                return "Subject";
            }
        }
        public override string Description
        {
            get { return "Message subject line"; }
        }
    }
}

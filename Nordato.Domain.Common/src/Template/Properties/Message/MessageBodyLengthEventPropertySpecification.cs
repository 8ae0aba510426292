/*
 * Defines the leaf for the body length counted in characters, overriding only its identifier, name
 * and description, so its value type and feature list come from the base class.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageBodyLengthEventPropertySpecification : EventPropertySpecification
    {
        public MessageBodyLengthEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "1C3974C3-986E-43C1-8B5C-E41C7C14BC85" ); }
        }
        public override string LocalName
        {
            get
            {
                return "BodyLength";
            }
        }
        public override string Description
        {
            get { return "Length of the message body in characters"; }
        }
    }
}

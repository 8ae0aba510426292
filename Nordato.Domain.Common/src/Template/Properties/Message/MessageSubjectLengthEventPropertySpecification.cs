/*
 * Defines the leaf for subject length in characters, the counterpart of BodyLength. It overrides
 * only identifier, name and description, so everything else comes from the base class.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageSubjectLengthEventPropertySpecification : EventPropertySpecification
    {
        public MessageSubjectLengthEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "21072281-A6FA-4E21-B76A-8FD62B9A7BAB" ); }
        }
        public override string LocalName
        {
            get
            {
                return "SubjectLength";
            }
        }
        public override string Description
        {
            get { return "Length of the subject line in characters"; }
        }
    }
}

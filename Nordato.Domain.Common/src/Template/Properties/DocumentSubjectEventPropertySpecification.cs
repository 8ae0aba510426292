/*
 * Describes a document's subject as an event property under a parent, with a fixed Id, local name
 * and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties
{
    public class DocumentSubjectEventPropertySpecification : EventPropertySpecification
    {
        public DocumentSubjectEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("8883761F-CC8E-4AD1-A6EF-8E98AFCCB281");}
        }
        /// <summary>
        /// The name "Subject" also appears on a message-level property, so the Id is what separates
        /// the two.
        /// </summary>
        public override string LocalName
        {
            get { return "Subject"; }
        }

        public override string Description
        {
            get { return "The document subject."; }
        }
    }
}

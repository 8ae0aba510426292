/*
 * Describes a document's author as an event property with a fixed Id, local name and description.
 * The parent given to the constructor is handed unchanged to the base class.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties
{
    public class DocumentAuthorEventPropertySpecification : EventPropertySpecification
    {
        public DocumentAuthorEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            // The Guid is parsed again on each read, but from a constant string, so every read
            // returns an equal value.
            get { return Guid.Parse("BFB577F5-0BCF-4EC4-80E6-C6D388C4061A"); }
        }

        public override string LocalName
        {
            get { return "Author"; }
        }

        public override string Description
        {
            get { return "The document author."; }
        }
    }
}

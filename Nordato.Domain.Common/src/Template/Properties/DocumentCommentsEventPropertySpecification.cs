/*
 * Describes a document's comments as an event property under a parent, with a fixed Id, local name
 * and description. Everything else is inherited.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties
{
    public class DocumentCommentsEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The parent goes straight to the base constructor. This class stores nothing of its own.
        /// </summary>
        public DocumentCommentsEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("2F145DA2-81CD-41F4-A7F5-48858B4B8DF0");}
        }

        public override string LocalName
        {
            get { return "Comments"; }
        }

        public override string Description
        {
            get { return "The document comments."; }
        }
    }
}

/*
 * Describes a document's title as an event property under a parent. It overrides only the Id,
 * local name and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties
{
    public class DocumentTitleEventPropertySpecification : EventPropertySpecification
    {
        public DocumentTitleEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            // The result is parsed on every read from a constant string, so it is always the same
            // Guid value.
            get { return Guid.Parse("49D69677-F8B9-45A3-9A24-8D48493FBC8E");}
        }

        public override string LocalName
        {
            get { return "Title"; }
        }

        public override string Description
        {
            get { return "The document title."; }
        }
    }
}

/*
 * Describes a document's category as an event property under a parent. Only the Id, local name and
 * description are overridden, and the rest comes from the base class.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties
{
    public class DocumentCategoryEventPropertySpecification : EventPropertySpecification
    {
        public DocumentCategoryEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            // The Guid is parsed anew on each read. Because the string is constant, callers can
            // still compare the results by value.
            get { return Guid.Parse("DCC505D3-DDE6-4644-9ACF-FA4606DECBFB");}
        }

        public override string LocalName
        {
            get { return "Category"; }
        }

        public override string Description
        {
            get { return "The document category."; }
        }
    }
}

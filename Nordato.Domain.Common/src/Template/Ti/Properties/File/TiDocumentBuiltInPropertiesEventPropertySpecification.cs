/*
 * Adapts the shared document built-in properties specification to file events. It keeps the base
 * behaviour but gives its own Id and a list of six built-in property children, each created with
 * this instance as its parent.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.Properties.Document;
using Nordato.Domain.Common.Template.Ti.Properties.File.BuiltInProperties;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiDocumentBuiltInPropertiesEventPropertySpecification : DocumentBuiltInPropertiesEventPropertySpecification
    {
        public TiDocumentBuiltInPropertiesEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("BAABC851-4A4F-4405-8638-5D289D1C7152"); }
        }

        /// <summary>
        /// Each read builds a new list with new children, so callers never get the same instances
        /// twice and changes to the list are not kept.
        /// </summary>
        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                return new List<EventPropertySpecification>
                {
                    new TiDocumentBuiltInPropertiesTitleEventPropertySpecification(this),
                    new TiDocumentBuiltInPropertiesSubjectEventPropertySpecification(this),
                    new TiDocumentBuiltInPropertiesAuthorEventPropertySpecification(this),
                    new TiDocumentBuiltInPropertiesKeywordsEventPropertySpecification(this),
                    new TiDocumentBuiltInPropertiesCategoryEventPropertySpecification(this),
                    new TiDocumentBuiltInPropertiesCommentsEventPropertySpecification(this)
                };
            }
        }
    }
}

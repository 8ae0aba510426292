/*
 * Declares the BuiltInProperties node of a document event, which is a group rather than a single
 * value. Its type is EventData, and it carries thirteen child specifications, covering title,
 * subject and author through to template and last author. Each child is built with this instance
 * as its parent, so a caller can walk the tree downward through SubProperties. This node is itself
 * created by the Document root and handed that root as its parent, so it sits one level below the
 * root.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentBuiltInPropertiesEventPropertySpecification : EventPropertySpecification
    {
        public DocumentBuiltInPropertiesEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        /// <summary>
        /// The literal is wrapped in braces. Guid.Parse accepts that form as well as the bare form
        /// used by the sibling classes.
        /// </summary>
        public override Guid Id { get { return Guid.Parse("{E8826DDE-E4BF-4E4A-97BD-5DCBD55FDA97}"); } }

        public override String LocalName { get { return "BuiltInProperties"; } }

        public override String Description { get { return "A collection representing the built-in document properties for a document. It may not have values for all data points."; } }

        public override PropertyType PropertyType { get { return PropertyType.EventData; } }

        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                // A new list with new child objects is built on every read. Callers never share
                // instances, and any change made to the returned list is gone on the next access.
                // The order written here is the order callers see.
                return new List<EventPropertySpecification>
                    {
                        new DocumentBuiltInPropertiesTitleEventPropertySpecification(this),
                        new DocumentBuiltInPropertiesSubjectEventPropertySpecification(this),
                        new DocumentBuiltInPropertiesAuthorEventPropertySpecification(this),
                        new DocumentBuiltInPropertiesKeywordsEventPropertySpecification(this),
                        new DocumentBuiltInPropertiesCategoryEventPropertySpecification(this),
                        new DocumentBuiltInPropertiesCommentsEventPropertySpecification(this),
                        new DocumentBuiltInPropertiesCreationDateEventPropertySpecification(this),
                        new DocumentBuiltInPropertiesLastPrintDateEventPropertySpecification(this),
                        new DocumentBuiltInPropertiesLastSaveEventPropertySpecification(this),
                        new DocumentBuiltInPropertiesNumberPagesEventPropertySpecification(this),
                        new DocumentBuiltInPropertiesRevisionNumberEventPropertySpecification(this),
                        new DocumentBuiltInPropertiesTemplateEventPropertySpecification(this),
                        new DocumentBuiltInPropertiesLastAuthorEventPropertySpecification(this)
                    };
            }
        }
    }
}

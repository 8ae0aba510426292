/*
 * Declares the Header child of a document event with a fixed Id, the local name "Header" and a
 * description. Everything else is inherited.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentHeaderEventPropertySpecification : EventPropertySpecification
    {
        public DocumentHeaderEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("CE4C0D42-EB86-4CBD-8B79-D0B2A7C7FD91"); } }

        public override String LocalName { get { return "Header"; } }

        /// <summary>
        /// The Footer property uses matching wording for the footer.
        /// </summary>
        public override String Description { get { return "The textual representation of the header object contents of the document."; }
        }
    }
}

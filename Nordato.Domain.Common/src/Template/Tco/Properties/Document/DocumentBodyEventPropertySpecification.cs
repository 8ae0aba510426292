/*
 * Declares the Body child property of a document event. It has a fixed Id, the local name "Body"
 * and a description, and the parent passed in goes unchanged to the base constructor.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentBodyEventPropertySpecification : EventPropertySpecification
    {
        public DocumentBodyEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("61925E57-66D1-47FB-9D3E-0427067AF2E2"); } }

        public override String LocalName { get { return "Body"; } }

        /// <summary>
        /// The text says headers and footers are included, and the separate Header and Footer
        /// properties also cover them.
        /// </summary>
        public override String Description { get { return "The entire contents of the document and that include the headers and footers, if applicable"; }
        }
    }
}

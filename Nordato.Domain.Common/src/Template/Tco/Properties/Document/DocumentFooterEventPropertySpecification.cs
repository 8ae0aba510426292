/*
 * Declares the Footer child of a document event with a fixed Id, the local name "Footer" and a
 * description. Only these members are overridden.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentFooterEventPropertySpecification : EventPropertySpecification
    {
        public DocumentFooterEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("3ED53D2B-294F-4CBC-A0D9-039F05AE3550"); } }

        public override String LocalName { get { return "Footer"; } }

        /// <summary>
        /// The Header property uses the same wording for the header.
        /// </summary>
        public override String Description { get { return "The textual representation of the footer object contents of the document."; }
        }
    }
}

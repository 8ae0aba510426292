/*
 * Declares the Filename child of a document event with a fixed Id, the local name "Filename" and a
 * description. The parent goes unchanged to the base constructor, and all other traits are
 * inherited.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentFilenameEventPropertySpecification : EventPropertySpecification
    {
        public DocumentFilenameEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("D970351A-42EB-447F-9931-04CEA961D593"); } }

        public override String LocalName { get { return "Filename"; } }

        public override String Description { get { return "The document file name"; }
        }
    }
}

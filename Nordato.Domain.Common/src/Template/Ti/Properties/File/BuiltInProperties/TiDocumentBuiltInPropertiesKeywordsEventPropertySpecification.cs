/*
 * Subclasses DocumentBuiltInPropertiesKeywordsEventPropertySpecification and forwards the parent
 * unchanged. Its only override is Id, which returns a constant Guid for this namespace.
 */
using System;
using Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.BuiltInProperties
{
    public class TiDocumentBuiltInPropertiesKeywordsEventPropertySpecification : DocumentBuiltInPropertiesKeywordsEventPropertySpecification
    {
        public TiDocumentBuiltInPropertiesKeywordsEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("A25E51A3-17DD-4F2C-B859-E34463B25EA5"); }
        }
    }
}

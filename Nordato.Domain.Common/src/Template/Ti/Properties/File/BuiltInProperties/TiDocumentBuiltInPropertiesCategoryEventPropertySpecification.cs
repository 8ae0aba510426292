/*
 * Subclasses DocumentBuiltInPropertiesCategoryEventPropertySpecification from the Tco namespace.
 * It passes the parent through and overrides nothing but Id, which returns a constant Guid.
 */
using System;
using Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.BuiltInProperties
{
    public class TiDocumentBuiltInPropertiesCategoryEventPropertySpecification : DocumentBuiltInPropertiesCategoryEventPropertySpecification
    {
        public TiDocumentBuiltInPropertiesCategoryEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("DA8ABA10-448D-49B1-B5D3-B935F5657F39"); }
        }
    }
}

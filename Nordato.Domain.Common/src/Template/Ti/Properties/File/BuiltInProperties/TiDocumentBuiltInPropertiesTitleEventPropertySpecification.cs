/*
 * Subclasses DocumentBuiltInPropertiesTitleEventPropertySpecification and passes the parent
 * through. Only Id is overridden, with a constant Guid; everything else comes from the Tco base
 * class.
 */
using System;
using Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.BuiltInProperties
{
    public class TiDocumentBuiltInPropertiesTitleEventPropertySpecification : DocumentBuiltInPropertiesTitleEventPropertySpecification
    {
        public TiDocumentBuiltInPropertiesTitleEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("A8500B2A-7025-40C1-B4FF-BAE17C79A072"); }
        }
    }
}

/*
 * Reuses DocumentBuiltInPropertiesAuthorEventPropertySpecification from the Tco namespace here,
 * forwarding the parent to the base constructor. Only Id is overridden, with its own fixed Guid.
 */
using System;
using Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.BuiltInProperties
{
    public class TiDocumentBuiltInPropertiesAuthorEventPropertySpecification : DocumentBuiltInPropertiesAuthorEventPropertySpecification
    {
        public TiDocumentBuiltInPropertiesAuthorEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("FB7D5FC2-F602-4D74-BA99-70663AF6041A"); }
        }
    }
}

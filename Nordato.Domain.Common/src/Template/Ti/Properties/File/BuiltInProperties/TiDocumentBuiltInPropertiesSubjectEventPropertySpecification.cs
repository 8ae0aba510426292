/*
 * Reuses DocumentBuiltInPropertiesSubjectEventPropertySpecification from the Tco namespace. It
 * passes the parent to the base constructor and replaces only Id with a fixed Guid.
 */
using System;
using Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.BuiltInProperties
{
    public class TiDocumentBuiltInPropertiesSubjectEventPropertySpecification : DocumentBuiltInPropertiesSubjectEventPropertySpecification
    {
        public TiDocumentBuiltInPropertiesSubjectEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("A888B947-A2FA-429F-9325-D2B61F18961D"); }
        }
    }
}

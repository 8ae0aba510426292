/*
 * Reuses DocumentBuiltInPropertiesCommentsEventPropertySpecification with a separate fixed Guid as
 * its Id. The parent is forwarded to the base constructor, and all other members are inherited.
 */
using System;
using Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.BuiltInProperties
{
    public class TiDocumentBuiltInPropertiesCommentsEventPropertySpecification : DocumentBuiltInPropertiesCommentsEventPropertySpecification
    {
        public TiDocumentBuiltInPropertiesCommentsEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("CDBA0BC2-FA00-41AF-B934-EFEF937F85E7"); }
        }
    }
}

/*
 * Defines the LastPrintDate entry among a document's built-in properties; its type is left at the
 * base default, not a dedicated date type.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties
{
    public class DocumentBuiltInPropertiesLastPrintDateEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor.
        /// </summary>
        public DocumentBuiltInPropertiesLastPrintDateEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("850400A9-E4F8-42C9-901F-6190B46B127D"); } }
        public override string LocalName { get { return "LastPrintDate"; } }
        public override string Description { get { return "The document last print date"; } }
    }
}

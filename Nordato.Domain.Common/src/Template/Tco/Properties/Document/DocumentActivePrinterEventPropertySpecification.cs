/*
 * Describes the ActivePrinter child property of a document event. It has a fixed Id, the local
 * name "ActivePrinter" and a description, and it passes its parent straight to the base
 * constructor.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentActivePrinterEventPropertySpecification : EventPropertySpecification
    {
        public DocumentActivePrinterEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Guid.Parse runs on every access, but the literal is fixed, so each call returns an equal
        /// Guid.
        /// </summary>
        public override Guid Id { get { return Guid.Parse("125D8648-CA7A-49EC-8F18-4FBB891A9637"); } }

        public override String LocalName { get { return "ActivePrinter"; } }

        public override String Description { get { return "The name of the active printer"; }
        }
    }
}

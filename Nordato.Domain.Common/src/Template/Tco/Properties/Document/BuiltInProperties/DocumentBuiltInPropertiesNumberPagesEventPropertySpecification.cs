/*
 * Defines a built-in document property whose local name is NumberOfPages, longer than the
 * NumberPages in the class name.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties
{
    public class DocumentBuiltInPropertiesNumberPagesEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; no state is kept here.
        /// </summary>
        public DocumentBuiltInPropertiesNumberPagesEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("0ECEFADE-6A05-42FB-A410-08B683C878A9"); } }
        public override string LocalName { get { return "NumberOfPages"; } }
        public override string Description { get { return "The document number of pages"; } }
    }
}

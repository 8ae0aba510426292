/*
 * Defines the child of RmsAttributes that holds the name of the rights-management template used by
 * the document, with the base property type.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.RmsAttributes
{
    public class DocumentRmsAttributesRmsTemplateNameAppliedEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The RmsAttributes container passes itself here as the parent.
        /// </summary>
        public DocumentRmsAttributesRmsTemplateNameAppliedEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("ED3E96EF-5E4A-44B1-948A-3F7D8889C528"); } }
        public override string LocalName { get { return "RmsTemplateNameApplied"; } }
        public override string Description { get { return "Specifies the name of the RMS Template currently used by the document"; } }
    }
}

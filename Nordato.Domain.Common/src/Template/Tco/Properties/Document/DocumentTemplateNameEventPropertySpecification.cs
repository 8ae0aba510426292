/*
 * Defines the TemplateName property, the template a newly created document was derived from, with
 * a fixed identifier.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentTemplateNameEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; no state is kept here.
        /// </summary>
        public DocumentTemplateNameEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("2837DE19-8F24-466B-BD48-9628BAC6488F"); } }
        public override string LocalName { get { return "TemplateName"; } }
        public override string Description { get { return "The template name the just created document was derived from."; } }
    }
}

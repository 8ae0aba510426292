/*
 * Defines RmsAttributes, a container grouping two rights-management facts about a document:
 * whether a policy is applied and which template name is in use.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.Properties.Document.RmsAttributes;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentRmsAttributesEventPropertySpecification : EventPropertySpecification
    {
        public DocumentRmsAttributesEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("CB559D13-0B51-40E7-9EE5-F8834E3472E6"); } }
        public override string LocalName { get { return "RmsAttributes"; } }
        public override string Description { get { return "Specifies the information of the document relating to whether Rights Management policy is enabled and applied or not"; } }
        public override PropertyType PropertyType { get { return PropertyType.Container; } }
        /// <summary>
        /// Each read creates a new list and new child objects, each given this instance as its
        /// parent, so two reads never share child references, and changes to a returned list are
        /// lost.
        /// </summary>
        public override IList<EventPropertySpecification> SubProperties { get { return new List<EventPropertySpecification>() {new DocumentRmsAttributesRmsAppliedEventPropertySpecification(this), new DocumentRmsAttributesRmsTemplateNameAppliedEventPropertySpecification(this)}; } }
    }
}

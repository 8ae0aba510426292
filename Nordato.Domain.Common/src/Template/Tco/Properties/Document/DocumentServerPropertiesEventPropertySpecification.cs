/*
 * Defines ServerProperties, a container property of a document that is marked flexible.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentServerPropertiesEventPropertySpecification : EventPropertySpecification
    {
        public DocumentServerPropertiesEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("26233BE6-1925-425D-9F79-937D173AC1CE"); } }
        public override string LocalName { get { return "ServerProperties"; } }
        public override string Description { get { return "The Server Properties of the document"; } }
        public override PropertyType PropertyType { get { return PropertyType.Container; } }
        /// <summary>
        /// Unlike the RmsAttributes and DocumentType containers, it declares no sub-properties
        /// here, so its child list is whatever the base class gives.
        /// </summary>
        public override bool IsFlexibleProperty { get { return true; } }
    }
}

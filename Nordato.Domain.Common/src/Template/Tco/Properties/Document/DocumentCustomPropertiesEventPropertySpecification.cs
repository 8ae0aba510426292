/*
 * Declares the CustomDocumentProperties child of a document event. It is a CustomList-typed
 * property, and its description says the list holds both product-created and user-created
 * name/value pairs. Its Id is declared ahead of the constructor, but member order has no effect in
 * C#.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentCustomPropertiesEventPropertySpecification : EventPropertySpecification
    {
        public override Guid Id { get { return Guid.Parse("7C027409-5A41-4150-913B-C45E2EBEEBF1"); } }

        public DocumentCustomPropertiesEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override String LocalName { get { return "CustomDocumentProperties"; } }

        public override String Description { get { return "A list of all custom document properties for the document; it will contain both Nordato-created and user-created name value pairs"; } }

        /// <summary>
        /// CustomList is the same type that the HasMetadata and IsANewDocument properties use for
        /// their true/false choices.
        /// </summary>
        public override PropertyType PropertyType { get { return PropertyType.CustomList; } }

        /// <summary>
        /// A new single-item list is returned on each read. It names DocumentCustomProperties as
        /// the only ProductFeature this property declares.
        /// </summary>
        public override IEnumerable<ProductFeature> ProductFeatures { get { return new List<ProductFeature> { ProductFeature.DocumentCustomProperties }; } }
    }
}

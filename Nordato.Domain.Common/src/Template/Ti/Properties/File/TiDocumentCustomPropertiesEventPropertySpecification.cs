using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    /// <summary>
    /// Holds every custom property of the document, created by Nordato or by users, as name value
    /// pairs.
    /// </summary>
    public class TiDocumentCustomPropertiesEventPropertySpecification : EventPropertySpecification
    {
        public TiDocumentCustomPropertiesEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            // Fixed Id that stored rules use to refer to this property; it must not change.
            get { return Guid.Parse("B76CE685-DF6B-4159-BD35-0A4348FB5C20"); }
        }

        public override string LocalName
        {
            get { return "CustomDocumentProperties"; }
        }

        public override string Description
        {
            get { return "A list of all custom document properties for the document; it will contain both Nordato-created and user-created name value pairs"; }
        }

        public override PropertyType PropertyType
        {
            // Marked as a Nordato attribute, not a class, so it has no fixed child properties.
            get { return PropertyType.NordatoAttribute; }
        }

        public override bool IsFlexibleProperty
        {
            // Flexible, because the property names inside are not known ahead of time.
            get { return true; }
        }
    }
}

/*
 * Declares the root Document node of event data. It is an EventData-typed group whose
 * SubProperties list twenty document child specifications, ranging from built-in and custom
 * properties through body, header and footer text to file, printer and server details. Each child
 * is created with this node as its parent, and BuiltInProperties nests a further level of its own.
 * The class declares no constructor, so it is created through the implicit parameterless one,
 * which calls the base class's parameterless constructor.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.Properties.Document;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Properties
{
    public class DocumentEventPropertySpecification : EventPropertySpecification
    {
        public override Guid Id { get { return Guid.Parse("7A13841D-B4D4-4C79-93AD-7020EF692B86"); } }
        public override String LocalName { get { return "Document"; } }
        public override String Description { get { return "Document properties"; } }
        public override PropertyType PropertyType { get { return PropertyType.EventData; } }

        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                // A new list and twenty new child objects are created on each read. To add a
                // property, create its class with a constructor that takes the parent and list it
                // here. The order given is the order exposed.
                return new List<EventPropertySpecification>
                    {
                        new DocumentBuiltInPropertiesEventPropertySpecification(this),
                        new DocumentCustomPropertiesEventPropertySpecification(this),
                        new DocumentHasMetadataEventPropertySpecification(this),
                        new DocumentMetadataEventPropertySpecification(this),
                        new DocumentOriginalMetadataEventPropertySpecification(this),
                        new DocumentIsANewDocumentEventPropertySpecification(this),
                        new DocumentBodyEventPropertySpecification(this),
                        new DocumentTypeEventPropertySpecification(this),
                        new DocumentFilenameEventPropertySpecification(this),
                        new DocumentPathEventPropertySpecification(this),
                        new DocumentRmsAttributesEventPropertySpecification(this),
                        new DocumentLastSavedEventPropertySpecification(this),
                        new DocumentActivePrinterEventPropertySpecification(this),
                        new DocumentIsSavedFlagEventPropertySpecification(this),
                        new DocumentHeaderEventPropertySpecification(this),
                        new DocumentFooterEventPropertySpecification(this), 
                        new DocumentDriveTypeEventPropertySpecification(this), 
                        new DocumentTemplateNameEventPropertySpecification(this),
                        new DocumentPluginVersionEventPropertySpecification(this),
                        new DocumentServerPropertiesEventPropertySpecification(this)
                    };
            }
        }
    }
}

/*
 * Declares the DriveType child property of a document event with a fixed Id, local name and
 * description. It overrides nothing else, so its type and other traits come from
 * EventPropertySpecification.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentDriveTypeEventPropertySpecification : EventPropertySpecification
    {
        public DocumentDriveTypeEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("42CA862A-4E4F-4CD3-B708-BC08853AADB9"); } }

        public override String LocalName { get { return "DriveType"; } }

        public override String Description { get { return "The drive type that is returned by the system when specifying a certain drive."; } }
    }
}

/*
 * Declares the document's saved-flag child property with a fixed Id and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentIsSavedFlagEventPropertySpecification : EventPropertySpecification
    {
        public DocumentIsSavedFlagEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("00374596-7E8B-4D5F-8FE4-A9752BC03944"); } }

        /// <summary>
        /// The LocalName is "IsSaved", not the "IsSavedFlag" wording of the class name. Anything
        /// that matches properties by name must use "IsSaved".
        /// </summary>
        public override String LocalName { get { return "IsSaved"; } }

        public override String Description { get { return "The Saved flag of the document which signifies if new, unsaved content has been added since the last save"; }
        }
    }
}

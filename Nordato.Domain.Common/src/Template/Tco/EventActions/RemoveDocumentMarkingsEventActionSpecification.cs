/*
 * Describes the event action that removes the document marking matching a given marking id. It
 * sets no ProductFeatures of its own.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class RemoveDocumentMarkingsEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            // Lowercase literal; Guid.Parse ignores case, so the value is the same as its
            // uppercase form.
            get { return Guid.Parse("e4144a86-6688-4e64-a22d-ba581b906dbc"); }
        }

        public override string Name
        {
            get { return "RemoveDocumentMarking"; }
        }

        public override string DisplayName
        {
            get { return "Remove Document Marking"; }
        }

        public override string Description
        {
            get { return "Remove Document Marking referenced by the Marking ID"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            // Uses a separate marking-id-to-remove parameter rather than the marking-id parameter
            // the apply-markings action uses.
            get { return new List<ParameterSpecification> { new DocumentMarkingsMarkingIdToRemoveParameterSpecification() }; }
        }
    }
}

/*
 * Defines the OnOpen event: a fixed name, Guid identity, description, two available action
 * specifications and a permit default outcome. It overrides neither ProductFeatures nor
 * EventProperties, so those come from the base class.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Common.Template.Tco.EventActions;

namespace Nordato.Domain.Common.Template.Tco.Events
{
    public class TcoOnOpenEventSpecification : EventSpecification
    {
        private EventOutcomeSpecification permitOutcomeSpecification;
        public override string EventName { get { return "OnOpen"; } }

        public override Guid PredefinedValueIdForEvent
        {
            get { return Guid.Parse("BBF6B250-D493-4CBA-8BE9-52DBD73A9F5D"); }
        }

        public override string Description { get { return "Occurs when a document is opened"; } }

        public override IList<EventActionSpecification> EventActions
        {
            // Offers the server-properties action, then the task pane alert, in a new list on each
            // read.
            get { return new List<EventActionSpecification> {new SetDocumentServerPropertiesEventActionSpecification(), new DisplayTaskPaneAlertEventActionSpecification()}; }
        }

        public override EventOutcomeSpecification DefaultEventOutcome
        {
            get { return PermitOutcomeSpecification; }
        }

        private EventOutcomeSpecification PermitOutcomeSpecification
        {
            // The first read creates the permit outcome; later reads reuse it.
            get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); }
        }
    }
}

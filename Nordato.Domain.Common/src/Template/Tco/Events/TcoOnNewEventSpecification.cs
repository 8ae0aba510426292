/*
 * Defines the OnNew event for a template: a fixed name, Guid identity and description, one
 * available action specification and a permit outcome created once per instance. It also ties the
 * event to a ProductFeature from the licensing types.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Common.Template.Tco.EventActions;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.Events
{
    public class TcoOnNewEventSpecification : EventSpecification
    {
        /// <summary>
        /// Null until DefaultEventOutcome is first read; then holds the permit outcome.
        /// </summary>
        private EventOutcomeSpecification permitOutcomeSpecification;

        public override string EventName
        {
            get { return "OnNew"; }
        }

        public override Guid PredefinedValueIdForEvent
        {
            get { return Guid.Parse("E1C8F942-127F-4266-85BF-59EDA17FA7E9"); }
        }

        public override string Description
        {
            get { return "Occurs when a new document is created"; }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // Returns a new single-item list on each read; the event is tied to the
            // OnNewDocumentEvent feature only.
            get { return new List<ProductFeature> {ProductFeature.OnNewDocumentEvent}; }
        }

        public override IList<EventActionSpecification> EventActions
        {
            get { return new List<EventActionSpecification> {new DisplayTaskPaneAlertEventActionSpecification()}; }
        }

        public override EventOutcomeSpecification DefaultEventOutcome
        {
            get { return PermitOutcomeSpecification; }
        }

        private EventOutcomeSpecification PermitOutcomeSpecification
        {
            // The ?? with assignment creates the outcome on the first read and returns that same
            // object on every later read of this instance.
            get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); }
        }
    }
}

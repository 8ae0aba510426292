/*
 * Describes the event raised when a document's classification changes. It is tied to the
 * ClassificationChangeEvent feature, offers four actions (two rights-management actions, server
 * properties and an alert) and defaults to a permit outcome.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Common.Template.Tco.EventActions;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.Events
{
    public class TcoOnClassifiedEventSpecification : EventSpecification
    {
        public override string EventName { get { return "OnClassified"; } }

        public override Guid PredefinedValueIdForEvent { get { return Guid.Parse("03666FE4-3836-46D9-A737-868FA88A366A"); } }
        public override string Description { get { return "Occurs when user changes the classification of a document"; } }
        /// <summary>
        /// Lists the single licensed feature linked to this event; a new one-element list is
        /// returned on every read.
        /// </summary>
        public override IEnumerable<ProductFeature> ProductFeatures { get { return new List<ProductFeature> { ProductFeature.ClassificationChangeEvent }; } }
        public override IList<EventActionSpecification> EventActions { get { return new List<EventActionSpecification>() { new ApplyRmsPolicyEventActionSpecification(), new SetDocumentServerPropertiesEventActionSpecification(), new DisplayTaskPaneAlertEventActionSpecification(), new ApplyCustomRmsToDocumentEventActionSpecification() }; } }
        public override EventOutcomeSpecification DefaultEventOutcome { get { return PermitOutcomeSpecification; } }

        /// <summary>
        /// Cached permit outcome, created lazily, so repeated DefaultEventOutcome reads yield the
        /// same object.
        /// </summary>
        private EventOutcomeSpecification permitOutcomeSpecification;
        private EventOutcomeSpecification PermitOutcomeSpecification
        {
            get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); }
        }
    }
}

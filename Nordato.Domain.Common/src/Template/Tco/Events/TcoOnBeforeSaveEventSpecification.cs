/*
 * Describes the event raised before an open document is saved, offering five attachable actions
 * and a permit outcome as default. It does not override ProductFeatures, so its feature list is
 * whatever the base class supplies.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Common.Template.Tco.EventActions;

namespace Nordato.Domain.Common.Template.Tco.Events
{
    public class TcoOnBeforeSaveEventSpecification : EventSpecification
    {
        public override string EventName { get { return "OnBeforeSave"; } }
        public override Guid PredefinedValueIdForEvent { get { return Guid.Parse("CF914A9C-42BB-463F-81C3-73A0CD5FE005"); } }

        public override string Description { get { return "Occurs before any open document is saved"; } }
        /// <summary>
        /// A new list with new action objects is built on each read, in this order, so a caller's
        /// changes to it do not carry over to later reads.
        /// </summary>
        public override IList<EventActionSpecification> EventActions { get { return new List<EventActionSpecification>() { new ApplyRmsPolicyEventActionSpecification(), new DisplayTaskPaneAlertEventActionSpecification(), new ApplyCustomRmsToDocumentEventActionSpecification(), new SetDocumentServerPropertiesEventActionSpecification(), new TCOExternalProcessingEventActionSpecification() }; } }
        public override EventOutcomeSpecification DefaultEventOutcome { get { return PermitOutcomeSpecification; } }

        private EventOutcomeSpecification permitOutcomeSpecification;
        private EventOutcomeSpecification PermitOutcomeSpecification
        {
            get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); }
        }
    }
}

/*
 * Describes the event raised when the user asks for a policy check on a document. It is tied to
 * the CheckPolicyEvent feature, offers an alert action and a server-properties action, and
 * defaults to a permit outcome.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Common.Template.Tco.EventActions;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.Events
{
    public class TcoOnCheckPolicyEventSpecification : EventSpecification
    {
        public override string EventName { get { return "OnDocumentCheckPolicy"; } }
        public override Guid PredefinedValueIdForEvent { get { return Guid.Parse("1C279CF1-2EC7-43E4-B26C-F61A9405C49E"); } }

        public override string Description { get { return "Occurs when user clicks the Check Policy button on a document"; } }
        public override IEnumerable<ProductFeature> ProductFeatures { get { return new List<ProductFeature> { ProductFeature.CheckPolicyEvent }; } }

        /// <summary>
        /// The alert comes before server properties here, the reverse of the print event's list;
        /// both objects are new on each read.
        /// </summary>
        public override IList<EventActionSpecification> EventActions { get { return new List<EventActionSpecification>() { new DisplayTaskPaneAlertEventActionSpecification(), new SetDocumentServerPropertiesEventActionSpecification() }; } }
        public override EventOutcomeSpecification DefaultEventOutcome { get { return PermitOutcomeSpecification; } }

        private EventOutcomeSpecification permitOutcomeSpecification;
        private EventOutcomeSpecification PermitOutcomeSpecification
        {
            // The ?? assignment creates the permit outcome on the first read and returns the
            // cached object afterwards.
            get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); }
        }
    }
}

/*
 * Describes the event raised before an open document is printed: its name, fixed identifier,
 * description, licensed feature, the actions a template may attach and the default outcome. Every
 * property except the default outcome builds its value anew on each read.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Common.Template.Tco.EventActions;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.Events
{
    public class TcoOnBeforePrintEventSpecification : EventSpecification
    {
        public override string EventName { get { return "OnBeforePrint"; } }
        /// <summary>
        /// Guid.Parse accepts the braced form, so this parses like the unbraced identifiers of the
        /// other events; it is re-parsed on every read.
        /// </summary>
        public override Guid PredefinedValueIdForEvent { get { return Guid.Parse("{B6ACF617-1AF5-4B61-BCCF-10F7FE3917AA}"); } }

        public override string Description { get { return "Occurs before any open document is printed"; } }

        public override IEnumerable<ProductFeature> ProductFeatures { get { return new List<ProductFeature> { ProductFeature.OnPrintEvent }; } }

        public override IList<EventActionSpecification> EventActions { get { return new List<EventActionSpecification>() { new SetDocumentServerPropertiesEventActionSpecification(), new DisplayTaskPaneAlertEventActionSpecification() }; } }
        public override EventOutcomeSpecification DefaultEventOutcome { get { return PermitOutcomeSpecification; } }

        /// <summary>
        /// Null until PermitOutcomeSpecification is first read, then reused, so DefaultEventOutcome
        /// returns one object per instance.
        /// </summary>
        private EventOutcomeSpecification permitOutcomeSpecification;
        private EventOutcomeSpecification PermitOutcomeSpecification
        {
            get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); }
        }
    }
}

/*
 * Defines the OnSaveAndSend event: a fixed name, Guid identity and description, five available
 * action specifications and a permit default outcome. ProductFeatures is not overridden, so that
 * value comes from the base class.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Common.Template.Tco.EventActions;

namespace Nordato.Domain.Common.Template.Tco.Events
{
    public class TcoOnSaveAndSendEventSpecification : EventSpecification
    {
        /// <summary>
        /// Null until the first read of DefaultEventOutcome, then keeps the permit outcome.
        /// </summary>
        private EventOutcomeSpecification permitOutcomeSpecification;
        public override string EventName
        {
            get { return "OnSaveAndSend"; }
        }

        public override Guid PredefinedValueIdForEvent
        {
            get { return Guid.Parse("6811465A-83DD-4FB1-8F9A-24143E0A8F04"); }
        }

        public override string Description { get { return "Occurs before any open document is Saved and Sent"; } }

        public override IList<EventActionSpecification> EventActions
        {
            get
            {
                // Five actions, rebuilt on each read. The external processing entry here is the
                // NoVera variant, whereas OnSaveAs and OnClose use
                // TCOExternalProcessingEventActionSpecification.
                return new List<EventActionSpecification>
                {
                    new DisplayTaskPaneAlertEventActionSpecification(),
                    new SetDocumentServerPropertiesEventActionSpecification(),
                    new ApplyRmsPolicyEventActionSpecification(),
                    new ApplyCustomRmsToDocumentEventActionSpecification(),
                    new TCOExternalProcessingNoVeraEventActionSpecification()
                };
            }
        }

        public override EventOutcomeSpecification DefaultEventOutcome
        {
            get { return PermitOutcomeSpecification; }
        }

        private EventOutcomeSpecification PermitOutcomeSpecification
        {
            // Created on the first access of DefaultEventOutcome and reused afterwards, so every
            // read on one instance yields the same outcome object.
            get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); }
        }
    }
}

/*
 * Defines the OnPortionMark event. Alongside three action specifications it declares one event
 * property, a portion mark property, and it requires the PortionMarking product feature. Its
 * default outcome is a permit outcome created once per instance and reused afterwards.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Common.Template.Tco.EventActions;
using Nordato.Domain.Common.Template.Tco.Properties.Document;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.Events
{
    public class TcoOnPortionMarkEventSpecification : EventSpecification
    {
        /// <summary>
        /// Backing field for the lazily created permit outcome; null before the first read of
        /// DefaultEventOutcome.
        /// </summary>
        private EventOutcomeSpecification permitOutcomeSpecification;
        public override string EventName
        {
            get { return "OnPortionMark"; }
        }

        public override Guid PredefinedValueIdForEvent
        {
            get { return Guid.Parse("B5C5A9B2-F1A0-4966-8F42-1086D6DEE7F6"); }
        }

        public override string Description { get { return "Occurs when a Portion Mark is added, edited or deleted in a document"; } }

        public override EventOutcomeSpecification DefaultEventOutcome
        {
            get { return PermitOutcomeSpecification; }
        }

        public override IList<EventActionSpecification> EventActions
        {
            get
            {
                // Lists the portion mark tag action first, then the server-properties and task
                // pane alert actions; the list is rebuilt on every read.
                return new List<EventActionSpecification>
                {
                    new ApplyPortionMarkTagEventActionSpecification(),
                    new SetDocumentServerPropertiesEventActionSpecification(),
                    new DisplayTaskPaneAlertEventActionSpecification()
                };
            }
        }

        public override List<EventPropertySpecification> EventProperties
        {
            // EventProperties is typed as List rather than IList; each read returns a new one-item
            // list.
            get { return new List<EventPropertySpecification> { new PortionMarkEventPropertySpecification() }; }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // Ties the event to the PortionMarking feature.
            get { return new List<ProductFeature> { ProductFeature.PortionMarking }; }
        }

        private EventOutcomeSpecification PermitOutcomeSpecification
        {
            // Creates the permit outcome once and returns that object thereafter.
            get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); }
        }
    }
}

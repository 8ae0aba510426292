/*
 * Describes the event raised when a user changes a file's classification. It offers the
 * display-message action and is tied to the ClassificationChangeEvent product feature. Its default
 * outcome is Permit, built once and then reused. Its predefined-value Id is fixed.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.EventActions;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tcd.Events
{
    public class TcdOnClassificationChangeEventSpecification : EventSpecification
    {
        /// <summary>
        /// Stays null until DefaultEventOutcome is first read. After that it holds the one Permit
        /// outcome used by this instance.
        /// </summary>
        private EventOutcomeSpecification permitOutcomeSpecification;

        public override string EventName
        {
            get { return "TCD On Classification Change Event"; }
        }

        public override Guid PredefinedValueIdForEvent
        {
            get { return Guid.Parse("EA598C8E-2D01-4DF1-AA93-BC493E5F8990"); }
        }

        public override string Description
        {
            get { return "Occurs when user changes the classification of a file"; }
        }

        public override IList<EventActionSpecification> EventActions
        {
            get
            {
                // Unlike the default outcome, the action list and its single action are rebuilt on
                // every read.
                return new List<EventActionSpecification>()
                {
                    new DisplayMessageEventActionSpecification()
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get
            {
                return new List<ProductFeature>()
                {
                    ProductFeature.ClassificationChangeEvent
                };
            }
        }

        public override EventOutcomeSpecification DefaultEventOutcome => PermitOutcomeSpecification;

        /// <summary>
        /// The first read creates and stores a Permit outcome, and later reads return that same
        /// instance. Each event object still gets its own Permit instance.
        /// </summary>
        private EventOutcomeSpecification PermitOutcomeSpecification => permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification());
    }
}

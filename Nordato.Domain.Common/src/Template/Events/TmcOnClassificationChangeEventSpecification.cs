/*
 * Describes the OnClassificationChange event for message templates: a fixed name, description and
 * id, the eight actions allowed on it, the one product feature that licenses it, and a permit
 * outcome as its default. Compared with the OnCheckPolicy list, its actions also include body
 * tagging and Outlook categories. LicensedFeatureManager reads ProductFeatures and
 * PredefinedValueIdForEvent to register the event's licensing restriction.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.EventActions;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Events
{
    public class TmcOnClassificationChangeEventSpecification : EventSpecification
    {
        /// <summary>
        /// Backing field for the default outcome; it stays null until DefaultEventOutcome is first
        /// read.
        /// </summary>
        private EventOutcomeSpecification permitOutcomeSpecification;
        public override String EventName
        {
            get { return "OnClassificationChange"; }
        }

        public override Guid PredefinedValueIdForEvent { get { return Guid.Parse(@"4C32A403-A70A-4A11-BE4B-31FEB8EE2750"); } }

        public override String Description
        {
            get { return "Occurs when user changes the classification of a message"; }
        }

        public override IList<EventActionSpecification> EventActions
        {
            get
            {
                // A new list is built on every read, so changes a caller makes to the returned
                // list are not seen by later reads.
                return new List<EventActionSpecification>
                {
                    new AlertNoPreventEventActionSpecification(),
                    new BodyTaggingEventActionSpecification(),
                    new ClassificationAlertNoPreventEventActionSpecification(),
                    new ContentAlertNoPreventEventActionSpecification(),
                    new RecipientAlertNoPreventEventActionSpecification(),
                    new SetClassificationNoPreventEventActionSpecification(),
                    new TaskPaneAlertEventActionSpecification(),
                    new OutlookCategoriesEventActionSpecification()
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // With one feature listed, LicensedFeatureManager registers this event as restricted
            // to ClassificationChangeEvent.
            get { return new List<ProductFeature> { ProductFeature.ClassificationChangeEvent };}
        }

        public override EventOutcomeSpecification DefaultEventOutcome
        {
            get { return PermitOutcomeSpecification; }
        }

        /// <summary>
        /// Creates the permit outcome on first access and returns that same instance afterwards.
        /// </summary>
        private EventOutcomeSpecification PermitOutcomeSpecification { get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); } }

    }
}

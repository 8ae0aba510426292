/*
 * Describes the OnNewMessage event for message templates: a fixed name, description and id, the
 * seven actions allowed on it, the one product feature that licenses it, and a permit outcome as
 * its default. Its action list matches the OnClassificationChange list without the Outlook
 * categories action. LicensedFeatureManager reads ProductFeatures and PredefinedValueIdForEvent to
 * register the event's licensing restriction.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.EventActions;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Events
{
    public class TmcOnNewMessageEventSpecification : EventSpecification
    {
        /// <summary>
        /// Backing field for the default outcome; it stays null until DefaultEventOutcome is first
        /// read.
        /// </summary>
        private EventOutcomeSpecification permitOutcomeSpecification;
        public override String EventName
        {
            get { return "OnNewMessage"; }
        }

        public override Guid PredefinedValueIdForEvent { get { return Guid.Parse(@"AB401512-5ABC-4825-AF96-49E7DA4F017C"); } }

        public override String Description
        {
            get { return "Occurs when a new message is started"; }
        }

        public override IList<EventActionSpecification> EventActions
        {
            get
            {
                // A new list is built on every read, so callers cannot change what the next read
                // returns.
                return new List<EventActionSpecification>
                {
                    new AlertNoPreventEventActionSpecification(),
                    new BodyTaggingEventActionSpecification(),
                    new ClassificationAlertNoPreventEventActionSpecification(),
                    new ContentAlertNoPreventEventActionSpecification(),
                    new RecipientAlertNoPreventEventActionSpecification(),
                    new SetClassificationNoPreventEventActionSpecification(),
                    new TaskPaneAlertEventActionSpecification()
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // With one feature listed, LicensedFeatureManager registers this event as restricted
            // to NewMessageEvent.
            get { return new List<ProductFeature> { ProductFeature.NewMessageEvent };}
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

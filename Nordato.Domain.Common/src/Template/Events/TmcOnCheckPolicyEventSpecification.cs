/*
 * Describes the OnCheckPolicy event for message templates: a fixed name, description and id, the
 * six actions allowed on it, the one product feature that licenses it, and a permit outcome as its
 * default. LicensedFeatureManager reads ProductFeatures and PredefinedValueIdForEvent to register
 * this event's licensing restriction.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.EventActions;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Events
{
    public class TmcOnCheckPolicyEventSpecification : EventSpecification
    {
        /// <summary>
        /// Backing field for the default outcome; it stays null until DefaultEventOutcome is first
        /// read.
        /// </summary>
        private EventOutcomeSpecification permitOutcomeSpecification;
        public override String EventName
        {
            get { return "OnCheckPolicy"; }
        }

        /// <summary>
        /// Parsed from the same constant on every read, so the id never changes between calls.
        /// </summary>
        public override Guid PredefinedValueIdForEvent { get { return Guid.Parse(@"942077E1-75ED-4EB8-96D6-AA575DAB343C"); } }

        public override String Description
        {
            get { return "Occurs when user clicks the Check Policy button on a message"; }
        }

        public override IList<EventActionSpecification> EventActions
        {
            get
            {
                // A new list is built on every read, so a caller that adds or removes entries does
                // not change what the next read returns.
                return new List<EventActionSpecification>
                {
                    new AlertNoPreventEventActionSpecification(),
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
            // to CheckPolicyEvent.
            get { return new List<ProductFeature> { ProductFeature.CheckPolicyEvent };}
        }

        public override EventOutcomeSpecification DefaultEventOutcome
        {
            get { return PermitOutcomeSpecification; }
        }

        /// <summary>
        /// Creates the permit outcome on first access and returns that same instance on every later
        /// access.
        /// </summary>
        private EventOutcomeSpecification PermitOutcomeSpecification { get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); } }

    }
}

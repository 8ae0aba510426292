/*
 * Defines the OnSaveAs event: a fixed name, Guid identity, description, the SaveAsEvent product
 * feature, five available action specifications and a permit default outcome. The collection
 * properties build new lists on each read; only the outcome is kept in a field.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Common.Template.Tco.EventActions;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.Events
{
    public class TcoOnSaveAsEventSpecification : EventSpecification
    {
        /// <summary>
        /// Null until the first read of DefaultEventOutcome, then holds the permit outcome for this
        /// instance.
        /// </summary>
        private EventOutcomeSpecification permitOutcomeSpecification;

        public override string EventName
        {
            get { return "OnSaveAs"; }
        }

        public override Guid PredefinedValueIdForEvent
        {
            get { return Guid.Parse("66DDA783-5AE5-4732-BED5-CF97C94BF7CD"); }
        }

        public override string Description
        {
            get { return "Occurs when the currently active document is being saved as"; }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // Ties the event to the SaveAsEvent feature.
            get { return new List<ProductFeature> { ProductFeature.SaveAsEvent }; }
        }

        public override IList<EventActionSpecification> EventActions
        {
            get
            {
                // Four of these five also appear for OnSaveAndSend, in a different order led by
                // the policy action; the fifth is TCOExternalProcessingEventActionSpecification
                // where OnSaveAndSend uses the NoVera variant.
                return new List<EventActionSpecification>
                {
                    new ApplyRmsPolicyEventActionSpecification(),
                    new SetDocumentServerPropertiesEventActionSpecification(),
                    new DisplayTaskPaneAlertEventActionSpecification(),
                    new ApplyCustomRmsToDocumentEventActionSpecification(),
                    new TCOExternalProcessingEventActionSpecification()
                };
            }
        }

        public override EventOutcomeSpecification DefaultEventOutcome
        {
            get { return PermitOutcomeSpecification; }
        }

        private EventOutcomeSpecification PermitOutcomeSpecification
        {
            // First read creates the permit outcome; later reads return the same object.
            get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); }
        }
    }
}

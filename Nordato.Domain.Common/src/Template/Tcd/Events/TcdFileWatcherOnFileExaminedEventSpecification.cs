/*
 * Describes one event: a fixed name, identifier and description, a single set-classification
 * action, and a permit outcome as the default. The action list is built anew on every read. The
 * permit outcome object is created on the first read of DefaultEventOutcome and then reused by the
 * same instance, so repeated reads return the same object.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tcd.EventActions;
using Nordato.Domain.Common.Template.Shared.Outcomes;
namespace Nordato.Domain.Common.Template.Tcd.Events
{
    public class TcdFileWatcherOnFileExaminedEventSpecification : EventSpecification
    {
        public override string EventName { get { return "TCD File Watcher On File Examined"; } }
        public override Guid PredefinedValueIdForEvent { get { return Guid.Parse("6602024F-6433-444A-8EEC-D79A2B5123C0"); } }
        public override string Description { get { return "Occurs when a file is detected by an automated process"; } }
        /// <summary>
        /// Each read returns a new list holding a new action object, so edits to a returned list
        /// are not seen by later reads.
        /// </summary>
        public override IList<EventActionSpecification> EventActions { get { return new List<EventActionSpecification> { new SetClassificationEventActionSpecification() }; } }
        public override EventOutcomeSpecification DefaultEventOutcome { get { return PermitOutcomeSpecification; } }

        /// <summary>
        /// Stays null until DefaultEventOutcome is first read, then holds the one permit outcome
        /// for this instance.
        /// </summary>
        private EventOutcomeSpecification permitOutcomeSpecification;

        private EventOutcomeSpecification PermitOutcomeSpecification
        {
            // The ??= pattern via ?? and assignment creates the outcome only when the field is
            // still null, and returns the stored one afterwards.
            get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); }
        }
    }
}

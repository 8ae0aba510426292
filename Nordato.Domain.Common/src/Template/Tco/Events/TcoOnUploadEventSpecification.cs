/*
 * Describes the event raised when a document is uploaded to cloud file storage, offering six
 * actions and a permit default outcome. Like the save event, it leaves ProductFeatures to the base
 * class.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Common.Template.Tco.EventActions;

namespace Nordato.Domain.Common.Template.Tco.Events
{
    public class TcoOnUploadEventSpecification : EventSpecification
    {
        public override string EventName { get { return "OnUpload"; }}
        public override Guid PredefinedValueIdForEvent { get { return Guid.Parse("0575A1BF-3D5C-4923-B6D0-E408C15AAC6A"); } }

        public override string Description { get { return "Occurs when a document is uploaded to a file storage in the cloud"; } }
        /// <summary>
        /// Rebuilt on every read: a storage-metadata action, two rights-management actions, server
        /// properties, an alert and an external-processing variant distinct from the one on the
        /// save event.
        /// </summary>
        public override IList<EventActionSpecification> EventActions { get { return new List<EventActionSpecification>() { new AddBoxMetadataEventActionSpecification(), new ApplyCustomRmsToDocumentEventActionSpecification(), new ApplyRmsPolicyEventActionSpecification(), new SetDocumentServerPropertiesEventActionSpecification(), new DisplayTaskPaneAlertEventActionSpecification(), new TCOExternalProcessingNoVeraEventActionSpecification() }; } }
        public override EventOutcomeSpecification DefaultEventOutcome { get { return PermitOutcomeSpecification; } }

        private EventOutcomeSpecification permitOutcomeSpecification;
        private EventOutcomeSpecification PermitOutcomeSpecification
        {
            // The permit outcome object exists only once DefaultEventOutcome has been read.
            get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); }
        }
    }
}

/*
 * Defines the OnClose event for a template: a fixed name, a Guid parsed from a constant string, a
 * description, two available action specifications and a permit outcome as default.
 * ProductFeatures is not overridden, so that value comes from the base class.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Common.Template.Tco.EventActions;

namespace Nordato.Domain.Common.Template.Tco.Events
{
    public class TcoOnCloseEventSpecification : EventSpecification
    {
        /// <summary>
        /// Holds the permit outcome once it is created; stays null until DefaultEventOutcome is
        /// first read.
        /// </summary>
        private EventOutcomeSpecification permitOutcomeSpecification;
        public override string EventName
        {
            get { return "OnClose"; }
        }

        public override Guid PredefinedValueIdForEvent
        {
            get { return Guid.Parse("0D82AD3F-FAFD-4ED6-BE3D-07AA8A726F59"); }
        }

        public override string Description
        {
            get { return "Occurs when the currently active document is being closed."; }
        }

        public override IList<EventActionSpecification> EventActions
        {
            get
            {
                // Built anew on every read, so a caller that edits the returned list changes
                // nothing for later reads.
                return new List<EventActionSpecification> { new SetDocumentServerPropertiesEventActionSpecification(), new TCOExternalProcessingEventActionSpecification() };
            }
        }

        public override EventOutcomeSpecification DefaultEventOutcome
        {
            get { return PermitOutcomeSpecification; }
        }

        private EventOutcomeSpecification PermitOutcomeSpecification
        {
            get { return permitOutcomeSpecification ?? (permitOutcomeSpecification = new PermitEventOutcomeSpecification()); }
        }
    }
}

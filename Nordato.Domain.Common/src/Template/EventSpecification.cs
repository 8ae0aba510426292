/*
 * Declares the abstract template for a single event: subclasses give its name, predefined value
 * id, description and default outcome, and may override the action, outcome, property and product
 * feature lists, which are empty by default.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Extensions;
using Nordato.Domain.Common.Licensing;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template
{
    /// <summary>
    /// Defines the base structure for an Event Specification template.
    /// </summary>
    public abstract class EventSpecification
    {
        public abstract string EventName { get; }

        public abstract Guid PredefinedValueIdForEvent { get; }

        public abstract String Description { get; }

        public abstract EventOutcomeSpecification DefaultEventOutcome { get; }

        public virtual IList<EventActionSpecification> EventActions
        {
            // Each get returns a fresh empty list, so anything a caller adds is gone on the next
            // read; the same holds for every list below, so subclasses must override them to
            // supply content.
            get { return new List<EventActionSpecification>(); }
        }

        public virtual IList<EventOutcomeSpecification> EventOutcomes
        {
            get { return new List<EventOutcomeSpecification>(); }
        }

        public virtual List<EventPropertySpecification> EventProperties
        {
            get { return new List<EventPropertySpecification>(); }
        }

        public virtual IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>(); }
        }
    }
}

/*
 * Declares the abstract base for an event integration product: subclasses must supply a predefined
 * value id and their list of events, while the action, outcome and property lists are empty unless
 * overridden.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Licensing;

namespace Nordato.Domain.Common.Template
{
    /// <summary>
    /// Abstract specification class defining the event integration library.
    /// </summary>
    public abstract class EcaProductSpecification : ProductSpecification
    {
        public abstract Guid PredefinedValueIdForProduct { get; }
        public abstract IList<EventSpecification> Events { get; }

        public virtual IList<EventActionSpecification> EventActions
        {
            // Builds a new empty list on every get, so items a caller adds are not kept; the
            // outcome and property lists below work the same way.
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
    }
}

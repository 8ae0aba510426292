using System;

namespace Nordato.Domain.Common.Template
{
    /// <summary>
    /// Defines the OutcomeSpecification class of a IHealthDataApiSpec.
    /// </summary>
    public abstract class EventOutcomeSpecification
    {
        /// <summary>
        /// Gets the Id of an outcome.
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// Gets the action associated with an outcome.
        /// </summary>
        public abstract String OutcomeCode { get; }

        /// <summary>
        /// Gets the method in which an outcome is accomplished.
        /// </summary>
        public abstract String Description { get; }
    }
}

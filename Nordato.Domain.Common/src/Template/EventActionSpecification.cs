using System.Collections.Generic;
using Nordato.Domain.Common.Extensions;
using Nordato.Domain.Common.Licensing;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template
{
    using System;

    /// <summary>
    /// Describes an action an event can perform. It is licensable, but requires no product features
    /// unless this is overridden.
    /// </summary>
    public abstract class EventActionSpecification : ILicensable
    {
        /// <summary>
        /// The unique ID of an action
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// A result interpretation to be used by host systems to simplify understanding of what happened for a give function
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// The name of the action to be displayed to a human
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// A human readable description of the event.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// A list of parameters for the action
        /// </summary>
        public abstract IList<ParameterSpecification> Parameters { get; }


        #region ILicensable Members

        /// <summary>
        /// Returns a list of ProductFeatures that are required to use this class.
        /// </summary>
        public virtual IEnumerable<ProductFeature> ProductFeatures
        {
            // A new empty list is returned each time, meaning no features are required.
            get { return new List<ProductFeature>(); }
        }

        #endregion ILicensable Members
    }
}

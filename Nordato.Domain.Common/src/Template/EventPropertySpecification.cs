using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Extensions;
using Nordato.Domain.Common.Licensing;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template
{
    /// <summary>
    /// Defines a property for a IHealthDataApiSpec class.
    /// </summary>
    public abstract class EventPropertySpecification : ILicensable
    {
        /// <summary>
        /// Null for top-level properties created with the parameterless constructor.
        /// </summary>
        private readonly EventPropertySpecification parent;

        protected EventPropertySpecification()
        {
        }

        protected EventPropertySpecification(EventPropertySpecification parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Gets the Id of a property.
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// Gets the LocalName of a property.
        /// </summary>
        public abstract string LocalName { get; }

        /// <summary>
        /// Gets a description of a property.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// Gets a PropertyType of a property.
        /// </summary>
        public virtual Nordato.Domain.Types.Api.PropertyType PropertyType
        {
            get { return PropertyType.Inline; }
        }

        public virtual bool IsSchemaMergePoint
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the property has multiple values
        /// </summary>
        public virtual bool IsMultiValued
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the rank order of a property inline with its siblings for matching when total matching fails.
        /// </summary>
        public virtual int UnmatchedValueRank
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets whether the property is flexible
        /// </summary>
        public virtual bool IsFlexibleProperty
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a list of properties.
        /// </summary>
        public virtual IList<EventPropertySpecification> SubProperties
        {
            // A new empty list is returned on every access; overrides should return a stable list
            // if callers add to it.
            get { return new List<EventPropertySpecification>(); }
        }

        /// <summary>
        /// Gets a list of integration point predefined sets.
        /// </summary>
        public virtual IList<PredefinedValueSpecification> PredefinedValues
        {
            get { return new List<PredefinedValueSpecification>(); }
        }

        public virtual EventPropertySpecification Parent
        {
            get { return this.parent; }
        }

        /// <summary>
        /// Overrideable
        /// </summary>
        public virtual IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>(); }
        }

        /// <summary>
        /// Returns a depth-first pre-order list: each property is followed by its subproperties. A
        /// cyclic tree would recurse without end. A null source throws.
        /// </summary>
        public static IEnumerable<EventPropertySpecification> GetFlattenedPropertyList(IEnumerable<EventPropertySpecification> source)
        {
            var list = new List<EventPropertySpecification>();
            
            foreach (var p in source)
            {
                list.Add(p);
                // SubProperties is read twice, so an override that builds a new list runs twice.
                if (p.SubProperties != null && p.SubProperties.Count > 0)
                {
                    list.AddRange(GetFlattenedPropertyList(p.SubProperties));
                }
            }

            return list;
        } 
    }
}

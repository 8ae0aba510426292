/*
 * Describes the Set Custom Properties action, which takes a property name and a property value as
 * its two parameters and is tied to the DocumentCustomProperties product feature. Both the
 * parameter list and the feature list are created anew on every read.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class SetCustomPropertiesEventActionSpecification : EventActionSpecification
    {
        /// <summary>
        /// Parsed from a constant on every read, so the Id never changes between calls.
        /// </summary>
        public override Guid Id { get { return Guid.Parse("69D39E74-529B-447C-BA37-35C80608414E");} }
        public override string Name { get { return "Set Custom Properties"; } }
        public override string DisplayName { get { return "Set Custom Properties"; } }
        public override string Description { get { return "Adds or modifies a custom document property of a document"; } }

        /// <summary>
        /// Name comes first and value second in this list; a new list is made on each read.
        /// </summary>
        public override IList<ParameterSpecification> Parameters { get { return new List<ParameterSpecification>
        {
            new SetCustomPropertiesPropertyNameParameterSpecification(),
            new SetCustomPropertiesPropertyValueParameterSpecification()
        }; } }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>{ProductFeature.DocumentCustomProperties}; }
        }
    }
}

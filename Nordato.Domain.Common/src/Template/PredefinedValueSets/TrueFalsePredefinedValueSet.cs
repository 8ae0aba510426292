/*
 * Pairs the true and false values, and the boolean event property specifications reuse this set
 * for their predefined values.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class TrueFalsePredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// A new list is built on each read, with true first.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new TruePredefinedValueSpecification(),
            new FalsePredefinedValueSpecification()
        };
    }
}

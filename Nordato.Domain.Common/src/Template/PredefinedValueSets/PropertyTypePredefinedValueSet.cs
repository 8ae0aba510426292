/*
 * Offers the string, Boolean and number values as predefined choices.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class PropertyTypePredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// Rebuilt on each access, so callers may reorder or trim it without side effects.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new StringPredefinedValueSpecification(),
            new BooleanPredefinedValueSpecification(),
            new NumberPredefinedValueSpecification()
        };
    }
}

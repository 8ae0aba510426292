/*
 * Lists the item types mail, meeting and task as a set of predefined values.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class ItemTypePredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// Built anew on every read; the blank line before the closing brace adds no entry, so the
        /// list holds three items.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new ItemTypeMailPredefinedValueSpecification(),
            new ItemTypeMeetingPredefinedValueSpecification(),
            new ItemTypeTaskPredefinedValueSpecification()

        };
    }
}

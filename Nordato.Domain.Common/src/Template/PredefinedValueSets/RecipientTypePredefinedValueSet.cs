/*
 * Lists the recipient types To, CC and BCC as one predefined value set.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class RecipientTypePredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// Each read yields a new three-item list, with To at index 0 and BCC at index 2.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new ToPredefinedValueSpecification(),
            new CcPredefinedValueSpecification(),
            new BccPredefinedValueSpecification()
        };
    }
}

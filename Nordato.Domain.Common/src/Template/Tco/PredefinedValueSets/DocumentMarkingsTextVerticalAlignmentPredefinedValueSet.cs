/*
 * Offers top, middle and bottom as the vertical alignment of document marking text.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets
{
    public class DocumentMarkingsTextVerticalAlignmentPredefinedValueSet : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // Rebuilt on every read in top-to-bottom order; each entry is a
                // PredefinedValueSpecification carrying its own Id and display text.
                return new List<PredefinedValueSpecification>
                       {
                           new DocumentMarkingsTextVerticalAlignmentTopPredefinedValueSpecification(),
                           new DocumentMarkingsTextVerticalAlignmentMiddlePredefinedValueSpecification(),
                           new DocumentMarkingsTextVerticalAlignmentBottomPredefinedValueSpecification()
                       };
            }
        }
    }
}

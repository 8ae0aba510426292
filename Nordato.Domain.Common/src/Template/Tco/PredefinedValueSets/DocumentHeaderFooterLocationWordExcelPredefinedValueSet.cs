/*
 * Collects three header or footer location values, first, even and odd, into one predefined value
 * set for the WordExcel location classes.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets
{
    public class DocumentHeaderFooterLocationWordExcelPredefinedValueSet : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // A new list is returned on each read, with first ahead of even and odd; the set
                // stays fixed at these three entries.
                return new List<PredefinedValueSpecification>
                       {
                           new DocumentHeaderFooterWordExcelLocationFirstPredefinedValueSpecification(),
                           new DocumentHeaderFooterWordExcelLocationEvenPredefinedValueSpecification(),
                           new DocumentHeaderFooterWordExcelLocationOddPredefinedValueSpecification()
                       };
            }
        }
    }
}

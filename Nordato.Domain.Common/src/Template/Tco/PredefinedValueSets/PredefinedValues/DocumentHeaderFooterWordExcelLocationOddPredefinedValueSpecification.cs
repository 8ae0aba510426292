/*
 * One predefined choice, the text "Odd", paired with a fixed Guid. Both getters return constants,
 * so every instance is interchangeable.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentHeaderFooterWordExcelLocationOddPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("B8C504A5-4A5C-4D34-9591-9EB7BA498590"); }
        }

        public override string PredefinedValue
        {
            get { return "Odd"; }            
        }
    }
}

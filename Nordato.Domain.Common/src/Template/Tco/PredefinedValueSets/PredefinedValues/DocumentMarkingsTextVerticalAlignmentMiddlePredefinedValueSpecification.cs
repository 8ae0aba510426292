/*
 * A predefined choice whose text is "Middle", identified by a fixed Guid. Both properties are
 * constant getters with no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentMarkingsTextVerticalAlignmentMiddlePredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("E9B3FA49-E827-4BBD-9B27-24F7DD0372EA"); }
        }

        public override string PredefinedValue
        {
            get { return "Middle"; }
            
        }
    }
}

/*
 * A predefined choice with the text "Both" and a fixed Guid. Both getters are constants, so the
 * class holds no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class PortionMarkTagPositionBothPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("6B1AC3E7-BC9F-44D9-B138-2B8452E64213");}
        }

        public override string PredefinedValue {
            get { return "Both"; }
        }
    }
}

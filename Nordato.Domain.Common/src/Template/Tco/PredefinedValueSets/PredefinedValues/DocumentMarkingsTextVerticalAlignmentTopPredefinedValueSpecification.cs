/*
 * Supplies the predefined choice "Top" under a fixed Guid. Both getters return constant values, so
 * instances are interchangeable.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentMarkingsTextVerticalAlignmentTopPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("42AD1115-B532-4D3D-B248-18EE31F1655A");}
        }

        public override string PredefinedValue
        {
            get { return "Top"; }            
        }
    }
}

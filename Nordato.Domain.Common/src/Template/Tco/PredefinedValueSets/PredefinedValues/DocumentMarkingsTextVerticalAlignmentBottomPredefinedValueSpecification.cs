/*
 * Supplies the predefined choice "Bottom" with a fixed Guid. Both getters return constants, so
 * every instance behaves identically.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentMarkingsTextVerticalAlignmentBottomPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("4081CDCA-046D-40AF-BFF7-77A97B80B525");}
        }

        public override string PredefinedValue
        {
            get { return "Bottom"; }            
        }
    }
}

/*
 * A predefined choice whose text is "Absolute", paired with a fixed Guid. Both getters return
 * constant values and keep no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentMarkingsPositionAbsolutePredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("0C3FD6B2-2B9F-47F3-869D-2CFE57EEDBFF"); }
        }

        public override string PredefinedValue
        {
            get { return "Absolute"; }            
        }
    }
}

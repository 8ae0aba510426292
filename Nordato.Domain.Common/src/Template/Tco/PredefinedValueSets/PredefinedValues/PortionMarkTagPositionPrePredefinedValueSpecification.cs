/*
 * A predefined choice whose text is "Pre", paired with a fixed Guid. Both getters return constants
 * and keep no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class PortionMarkTagPositionPrePredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("D424A1A9-2C00-44F8-9F91-9022ECA6457A");}
        }

        public override string PredefinedValue
        {
            get { return "Pre"; }            
        }
    }
}

/*
 * Supplies the predefined choice "Routing Slip", with a space, under a fixed Guid. Both getters
 * are constants, so instances are interchangeable.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveRoutingSlipPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("6BEA62D4-8605-4E07-94D9-5FB060D30EAA"); }
        }

        public override string PredefinedValue
        {
            get { return "Routing Slip"; }
            
        }
    }
}

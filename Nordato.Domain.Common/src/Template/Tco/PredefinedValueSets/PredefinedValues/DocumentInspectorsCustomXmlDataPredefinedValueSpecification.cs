/*
 * A predefined choice whose text is "Custom XML Data", with XML in capitals, paired with a fixed
 * Guid. It keeps no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInspectorsCustomXmlDataPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("C1D9860A-E916-4336-A4E2-3D97B27FE59E");}
        }

        public override string PredefinedValue
        {
            get { return "Custom XML Data"; }            
        }
    }
}

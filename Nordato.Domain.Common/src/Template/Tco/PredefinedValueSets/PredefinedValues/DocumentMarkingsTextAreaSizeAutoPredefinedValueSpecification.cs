/*
 * Supplies the predefined choice "Auto" under a fixed Guid. Its two getters are constants, so the
 * class holds no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentMarkingsTextAreaSizeAutoPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("E88008DD-B2CE-4B20-9FD9-5B2257EC9791");}
        }

        public override string PredefinedValue
        {
            get { return "Auto"; }            
        }
    }
}

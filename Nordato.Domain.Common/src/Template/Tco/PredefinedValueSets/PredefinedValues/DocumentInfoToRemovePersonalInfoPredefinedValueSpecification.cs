/*
 * Supplies the predefined choice "Personal Information" with a fixed Guid. Both properties are
 * constant getters, so every instance is equivalent.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemovePersonalInfoPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("65FF5933-EC8B-4014-B5B9-66EC00F06778"); }
        }

        public override string PredefinedValue
        {
            get { return "Personal Information"; }
            
        }
    }
}

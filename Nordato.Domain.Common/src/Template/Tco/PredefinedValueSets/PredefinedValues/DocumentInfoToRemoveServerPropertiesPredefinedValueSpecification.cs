/*
 * Provides the predefined choice "Document Server Properties" under a fixed Guid. The text differs
 * from the shorter class name.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveServerPropertiesPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("E0CBED8F-D6BD-48B1-8CD3-A0374A2838C6");}
        }

        public override string PredefinedValue
        {
            get { return "Document Server Properties"; }            
        }
    }
}

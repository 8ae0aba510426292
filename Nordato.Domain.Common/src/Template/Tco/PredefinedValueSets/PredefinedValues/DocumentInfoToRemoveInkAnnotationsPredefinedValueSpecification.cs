/*
 * Supplies the predefined choice "Ink Annotations" with a fixed Guid. Both getters return constant
 * values, so the class keeps no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveInkAnnotationsPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("6C0F9D39-DE00-464E-BF74-8431B1507730"); }
        }

        public override string PredefinedValue
        {
            get { return "Ink Annotations"; }            
        }
    }
}

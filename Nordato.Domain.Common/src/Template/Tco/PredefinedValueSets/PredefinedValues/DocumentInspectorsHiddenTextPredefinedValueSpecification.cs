/*
 * A predefined choice with the text "Hidden Text" and a fixed Guid. Both getters return constants,
 * so the class holds no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInspectorsHiddenTextPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("8956186C-B32F-4578-A80D-8CA72D123A85"); }
        }

        public override string PredefinedValue
        {
            get { return "Hidden Text"; }            
        }
    }
}

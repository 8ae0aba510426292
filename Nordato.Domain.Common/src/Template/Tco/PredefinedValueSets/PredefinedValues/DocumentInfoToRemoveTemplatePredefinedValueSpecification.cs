/*
 * A predefined choice with the text "Template" and a fixed Guid. Both getters return constant
 * values, so the class carries no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveTemplatePredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("3F16A0A0-DEFB-49DD-9281-980B0D18072F"); }
        }

        public override string PredefinedValue
        {
            get { return "Template"; }            
        }
    }
}

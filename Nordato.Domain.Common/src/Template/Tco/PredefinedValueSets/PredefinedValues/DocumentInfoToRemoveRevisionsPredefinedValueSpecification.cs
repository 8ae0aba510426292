/*
 * A predefined choice with the text "Revisions" and a fixed Guid. Both getters return constants
 * and the class holds no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveRevisionsPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("DDBCD01F-3073-4F05-90BB-2D23BABC7938"); }
        }

        public override string PredefinedValue
        {
            get { return "Revisions"; }            
        }
    }
}

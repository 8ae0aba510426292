/*
 * Provides the predefined choice "Document Properties" under a fixed Guid. Its two getters return
 * constants, so instances carry no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveDocumentPropertiesPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("FCA4BB1E-CDAC-43EC-AF3B-09A63871B6DB"); }
        }

        public override string PredefinedValue
        {
            get { return "Document Properties"; }            
        }
    }
}

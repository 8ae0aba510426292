/*
 * A predefined choice with the text "Email Header" and a fixed Guid. The Guid is reparsed on each
 * read, but the result never changes.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveEmailHeaderPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("BACFDA51-6C97-4757-9585-79A220143F05");}
        }

        public override string PredefinedValue
        {
            get { return "Email Header"; }            
        }
    }
}

/*
 * A predefined choice with the text "Fixed", although the class name itself does not include that
 * word. It has a constant Guid.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentMarkingsTextAreaSizePredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("F728616A-30C9-4345-9A58-F085F2EF3DC0");}
        }

        public override string PredefinedValue
        {
            get { return "Fixed"; }
            
        }
    }
}

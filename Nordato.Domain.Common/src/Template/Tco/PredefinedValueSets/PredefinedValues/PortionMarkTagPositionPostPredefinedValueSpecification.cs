/*
 * Supplies the predefined choice "Post" with a fixed Guid. Both properties are constant getters,
 * so every instance is equivalent.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class PortionMarkTagPositionPostPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("D81841C3-4C10-447B-B654-01F24FE51C8E"); }
        }

        public override string PredefinedValue
        {
            get { return "Post"; }
            
        }
    }
}

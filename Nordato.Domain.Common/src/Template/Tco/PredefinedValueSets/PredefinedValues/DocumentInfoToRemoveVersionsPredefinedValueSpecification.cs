/*
 * Supplies the predefined choice "Versions" with a fixed Guid. Both properties are constant
 * getters, so every instance is the same.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveVersionsPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("A97B8358-60E7-4EF4-9591-1D7534DA6B51"); }
        }

        public override string PredefinedValue
        {
            get { return "Versions"; }            
        }
    }
}

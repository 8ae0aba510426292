/*
 * A predefined choice with the text "Content Type", including the space, and a fixed Guid. Both
 * getters are constant.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveContentTypePredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("CC699F2B-B450-45B1-8C94-C796F0A6B710");}
        }

        public override string PredefinedValue
        {
            get { return "Content Type";}
        }
    }
}

/*
 * Defines the "Header" choice, which comes first in the header/footer set.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues
{
    public class HeaderPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("af829ba9-3b32-4fc3-b5e9-166a6e2e0547"); }
        }

        public override string PredefinedValue
        {
            get { return "Header"; }
        }
    }
}

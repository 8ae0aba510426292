/*
 * Supplies the "Change" access level with a fixed Id; each read parses the same string, so every
 * instance reports an equal Guid.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class ChangePredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("e327986c-1df6-420b-8cbf-7c31b0fddb2d"); }
        }

        public override string PredefinedValue
        {
            get { return "Change"; }
        }
    }
}

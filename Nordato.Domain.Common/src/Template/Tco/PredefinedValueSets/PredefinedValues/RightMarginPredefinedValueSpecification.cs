/*
 * Supplies the "Right Margin" value for where markings apply, last in that set, paired with a
 * braced Guid constant that is parsed on each read.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class RightMarginPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("{38CB5F7C-70A7-424C-8447-354BDA0836E1}"); }
        }

        public override string PredefinedValue
        {
            get { return "Right Margin"; }
        }
    }
}

/*
 * Supplies the predefined choice "View" under a fixed Guid. Both getters are constant, so the
 * class carries no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class ViewPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("fd675d31-9c49-4913-b85f-247aa2a6fdf6"); }
        }

        public override string PredefinedValue
        {
            get { return "View"; }
        }
    }
}

/*
 * Supplies an "Edit" access value paired with a fixed Guid; the lowercase hex parses to the same
 * value as uppercase.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class EditPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("b303b16e-ad3d-41b2-a1a4-6df760322e1e"); }
        }

        public override string PredefinedValue
        {
            get { return "Edit"; }
        }
    }
}

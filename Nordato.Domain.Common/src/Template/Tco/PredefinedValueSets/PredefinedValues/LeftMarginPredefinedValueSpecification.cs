/*
 * Supplies the "Left Margin" value for where markings apply; Guid.Parse accepts the braces, so the
 * Id matches the bare hex form.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class LeftMarginPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("{3C8037C4-A9BC-42D9-B11F-2C98A89CBB3C}"); }
        }

        public override string PredefinedValue
        {
            get { return "Left Margin"; }
        }
    }
}

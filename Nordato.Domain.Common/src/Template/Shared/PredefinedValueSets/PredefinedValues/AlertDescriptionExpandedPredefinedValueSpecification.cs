/*
 * Defines the "Yes" predefined value, which the alert-description value set uses for an expanded
 * description. It has a fixed Id.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues
{
    public class AlertDescriptionExpandedPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            // Guid.Parse accepts the braced form, so the braces do not change the parsed value.
            get { return Guid.Parse("{8ED9B84E-3C6B-4AC1-94F0-F01A6B1A8538}"); }
        }

        public override string PredefinedValue
        {
            get { return "Yes"; }
        }
    }
}

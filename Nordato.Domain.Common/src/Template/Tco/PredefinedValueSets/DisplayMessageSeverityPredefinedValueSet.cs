/*
 * Offers two choices for message severity: log only, or warn.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets
{
    public class DisplayMessageSeverityPredefinedValueSet : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // Each read returns a fresh two-item list with the log-only value before the warn
            // value.
            get { return new List<PredefinedValueSpecification> { new PolicyWarningLogOnlyPredefinedValueSpecification(), new PolicyWarningWarnPredefinedValueSpecification() }; }
        }
    }
}

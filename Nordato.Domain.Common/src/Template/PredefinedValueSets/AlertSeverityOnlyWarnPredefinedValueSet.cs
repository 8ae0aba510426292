/*
 * Narrows the policy warning choices to the single warn value.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class AlertSeverityOnlyWarnPredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// Each read returns a fresh one-item list, so a caller that changes it affects no other
        /// reader.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new PolicyWarningWarnPredefinedValueSpecification()
        };
    }
}

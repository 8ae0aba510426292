/*
 * Offers the log-only and warn policy warning values. It leaves out the prevent value that
 * PolicyWarningPredefinedValueSet also includes.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class AlertSeverityNoPreventPredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// Builds a new list on each read.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new PolicyWarningLogOnlyPredefinedValueSpecification(),
            new PolicyWarningWarnPredefinedValueSpecification()
        };
    }
}

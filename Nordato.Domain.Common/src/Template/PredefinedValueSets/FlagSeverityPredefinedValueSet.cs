/*
 * Supplies the four flag severity values, ordered information, alert, warning, error.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class FlagSeverityPredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// Each access allocates a new list of new instances, so indexes 0 to 3 always follow the
        /// order below.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new FlagSeverityInformationPredefinedValueSpecification(),
            new FlagSeverityAlertPredefinedValueSpecification(),
            new FlagSeverityWarningPredefinedValueSpecification(),
            new FlagSeverityErrorPredefinedValueSpecification()
        };
    }
}

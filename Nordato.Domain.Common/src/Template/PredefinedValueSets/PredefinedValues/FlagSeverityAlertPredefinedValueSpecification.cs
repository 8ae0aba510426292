/*
 * Defines the "Alert" value, the second of four in FlagSeverityPredefinedValueSet.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
    public class FlagSeverityAlertPredefinedValueSpecification : PredefinedValueSpecification
    {
        /// <summary>
        /// Guid.Parse on a constant yields the same Id on each read.
        /// </summary>
        public override Guid Id => Guid.Parse("0BC9912C-3F94-4036-9704-7B3A43BB4E67");
        public override string PredefinedValue => "Alert";
    }
}

/*
 * Defines the "After" value, the second choice in SubjectTagLocationPredefinedValueSet.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
    public class AfterPredefinedValueSpecification : PredefinedValueSpecification
    {
        /// <summary>
        /// Guid.Parse runs on every read but always yields the same value.
        /// </summary>
        public override Guid Id => Guid.Parse("4150e640-15df-4796-8fe5-9de03312467b");
        public override string PredefinedValue => "After";
    }
}

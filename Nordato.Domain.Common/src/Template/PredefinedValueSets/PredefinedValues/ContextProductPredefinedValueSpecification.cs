/*
 * Carries an Id and display text given at construction, instead of the hard-coded ones other
 * specifications use.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
    public class ContextProductPredefinedValueSpecification : PredefinedValueSpecification
    {
        /// <summary>
        /// Both arguments are stored unchecked, so null text is returned as it was passed.
        /// </summary>
        public ContextProductPredefinedValueSpecification(Guid id, string predefinedValue)
        {
            ProductPredefinedValueId = id;
            ProductPredefinedValue = predefinedValue;
        }

        public override Guid Id => ProductPredefinedValueId;
        public override string PredefinedValue => ProductPredefinedValue;
        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        private Guid ProductPredefinedValueId { get; set; }
        private string ProductPredefinedValue { get; set; }
    }
}

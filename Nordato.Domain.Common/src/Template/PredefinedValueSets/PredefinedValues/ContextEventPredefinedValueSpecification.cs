/*
 * Carries an Id and display text given at construction, instead of the hard-coded ones other
 * specifications use.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
    public class ContextEventPredefinedValueSpecification : PredefinedValueSpecification
    {
        /// <summary>
        /// Both arguments are stored unchecked, so null text is returned as it was passed.
        /// </summary>
        public ContextEventPredefinedValueSpecification(Guid id, string predefinedValue)
        {
            EventPredefinedValueId = id;
            EventPredefinedValue = predefinedValue;
        }

        public override Guid Id => EventPredefinedValueId;
        public override string PredefinedValue => EventPredefinedValue;
        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        private Guid EventPredefinedValueId { get; set; }
        private string EventPredefinedValue { get; set; }
    }
}

/*
 * Carries an Id and display text given at construction, instead of the hard-coded ones other
 * specifications use.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
    public class ContextVersionPredefinedValueSpecification : PredefinedValueSpecification
    {
        /// <summary>
        /// Both arguments are stored unchecked, so null text is returned as it was passed.
        /// </summary>
        public ContextVersionPredefinedValueSpecification(Guid id, string predefinedValue)
        {
            VersionPredefinedValueId = id;
            VersionPredefinedValue = predefinedValue;
        }

        public override Guid Id  => VersionPredefinedValueId;
        public override string PredefinedValue => VersionPredefinedValue;
        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        private Guid VersionPredefinedValueId { get; set; }
        private string VersionPredefinedValue { get; set; }
    }
}

/*
 * Defines the "CC" recipient type value, between To and BCC in RecipientTypePredefinedValueSet.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
    public class CcPredefinedValueSpecification : PredefinedValueSpecification
    {
        /// <summary>
        /// Reparsed on each read, and always the same Guid.
        /// </summary>
        public override Guid Id => Guid.Parse("86800dcd-1d3d-40da-ba88-aefc3dabfef0");
        public override string PredefinedValue => "CC";
    }
}

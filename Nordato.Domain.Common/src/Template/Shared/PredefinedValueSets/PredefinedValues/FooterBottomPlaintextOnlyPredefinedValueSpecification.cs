/*
 * Defines the "Plaintext Only" choice of the footer-behaviour set. It is identified by its own
 * fixed Id.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues
{
    public class FooterBottomPlaintextOnlyPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("1C2894BD-A63E-4B27-8EF8-8BBFD47C8BA2"); }
        }

        public override string PredefinedValue
        {
            get { return "Plaintext Only"; }
        }
    }
}

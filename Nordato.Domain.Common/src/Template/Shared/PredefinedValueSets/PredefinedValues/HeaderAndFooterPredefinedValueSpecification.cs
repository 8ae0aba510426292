/*
 * Defines the "Header and Footer" choice of the header/footer set. Its Guid is written in
 * lowercase.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues
{
    public class HeaderAndFooterPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("447a9b9d-838a-42b3-8e50-b353952ba296"); }
        }

        public override string PredefinedValue
        {
            get { return "Header and Footer"; }
        }
    }
}

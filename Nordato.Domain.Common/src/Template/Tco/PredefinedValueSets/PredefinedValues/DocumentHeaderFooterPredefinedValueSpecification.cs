/*
 * Supplies a "Header and Footer" value with a fixed Guid; Guid.Parse reads the unbraced hyphenated
 * form, and hex case does not affect the result.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentHeaderFooterPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("BBA59E5E-06B7-4057-8ED3-EA5BEBBB520F"); }
        }

        public override string PredefinedValue
        {
            get { return "Header and Footer"; }
        }
    }
}

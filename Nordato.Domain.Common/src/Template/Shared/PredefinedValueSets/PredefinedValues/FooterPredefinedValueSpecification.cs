/*
 * Defines the "Footer" choice of the header/footer set. It is identified by a fixed lowercase
 * Guid.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues
{
    public class FooterPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("e248f4e2-f035-480a-8ba8-e1481e3ac874"); }
        }

        public override string PredefinedValue
        {
            get { return  "Footer"; }
        }
    }
}

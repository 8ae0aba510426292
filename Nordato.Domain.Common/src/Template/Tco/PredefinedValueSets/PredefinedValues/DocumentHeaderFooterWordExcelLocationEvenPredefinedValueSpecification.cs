/*
 * Supplies the "Even" header or footer location value; its Guid is parsed from a constant string
 * on every read and so never varies.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentHeaderFooterWordExcelLocationEvenPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("08CC072A-A426-4E32-BB11-47F73F676647"); }
        }

        public override string PredefinedValue
        {
            get { return "Even"; }
        }
    }
}

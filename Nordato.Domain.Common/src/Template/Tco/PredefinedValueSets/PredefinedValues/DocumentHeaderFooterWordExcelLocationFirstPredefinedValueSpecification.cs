/*
 * Supplies the "First" header or footer location value, listed first in its set, with a constant
 * Guid parsed on each read.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentHeaderFooterWordExcelLocationFirstPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("CC4E4AB6-B007-4F62-AE2F-FA5985A08DEF"); }
        }

        public override string PredefinedValue
        {
            get { return "First"; }
        }
    }
}

/*
 * Supplies the "Left" alignment value; its Id is parsed on every read from one constant, so
 * instances compare equal by Id.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentHeaderFooterAlignmentLeftPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("{DD9967A5-DB14-41F0-9894-07A844CFBFE3}"); }
        }

        public override string PredefinedValue
        {
            get { return "Left"; }
        }
    }
}

/*
 * Supplies the "Center" alignment choice, also used as a marking position, pairing that text with
 * a Guid parsed from a braced constant.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentHeaderFooterAlignmentCenterPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("{2F776E2B-620D-4DC7-AEA5-8D4A1E20CB68}"); }
        }

        public override string PredefinedValue
        {
            get { return "Center"; }
        }
    }
}

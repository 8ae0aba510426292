/*
 * Supplies the "Right" alignment value with a fixed Guid; Guid compares by value, so two separate
 * instances give equal Ids.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentHeaderFooterAlignmentRightPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("{7A88D56D-B637-448F-B47C-FE1AB43EC784}"); }
        }

        public override string PredefinedValue
        {
            get { return "Right"; }
        }
    }
}

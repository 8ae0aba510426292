/*
 * Supplies the "Center of Page" choice with a fixed Id; Guid.Parse accepts the braced form and
 * gives the same value as without braces.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class CenterOfPagePredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("{3FA20CD8-15B9-46E4-8BC6-06EE63DEB846}"); }
        }

        public override string PredefinedValue
        {
            get { return "Center of Page"; }
        }
    }
}

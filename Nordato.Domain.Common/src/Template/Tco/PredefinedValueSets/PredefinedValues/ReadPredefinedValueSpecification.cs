/*
 * Supplies the "Read" access level, first in the access level set, with a Guid parsed from a
 * lowercase constant on every read.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class ReadPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("e0f5bab8-80ad-4745-94c7-ced1cc985b69"); }
        }

        public override string PredefinedValue
        {
            get { return "Read"; }
        }
    }
}

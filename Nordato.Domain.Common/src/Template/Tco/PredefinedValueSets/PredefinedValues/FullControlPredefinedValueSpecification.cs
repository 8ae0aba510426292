/*
 * Supplies the "FullControl" access level, written without a space, with a fixed Guid parsed
 * afresh from one constant on each read.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class FullControlPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("93006977-e38c-4935-ba8a-e2baa05e9805"); }
        }

        public override string PredefinedValue
        {
            get { return "FullControl"; }
        }
    }
}

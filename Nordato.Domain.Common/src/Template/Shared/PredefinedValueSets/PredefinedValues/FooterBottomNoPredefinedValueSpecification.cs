/*
 * Defines the "No" choice of the footer-behaviour set. It has its own fixed Id, separate from the
 * other "No" value.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues
{
    public class FooterBottomNoPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("3D3B430E-E359-4143-AC85-BCECEA56CAE6"); }
        }

        public override string PredefinedValue
        {
            get { return "No"; }
        }
    }
}

/*
 * Defines the "Yes" choice of the footer-behaviour set. Its Id differs from that of the alert
 * "Yes" value.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues
{
    public class FooterBottomYesPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("5AB950A3-675C-448C-B1FC-83A58DFECC72"); }
        }

        public override string PredefinedValue
        {
            get { return "Yes"; }
        }
    }
}

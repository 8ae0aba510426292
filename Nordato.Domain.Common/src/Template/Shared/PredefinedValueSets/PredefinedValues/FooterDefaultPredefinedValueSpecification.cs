/*
 * Defines the "Use Global Option" choice, which the footer-behaviour set lists first.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues
{
    public class FooterDefaultPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("0C54B19E-721F-460E-9C23-39E9950F0736"); }
        }

        public override string PredefinedValue
        {
            get { return "Use Global Option"; }
        }
    }
}

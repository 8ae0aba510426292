/*
 * Defines the "No" predefined value that the alert-description value set uses for a description
 * that is not expanded. The Id string is in braced form, which Guid.Parse accepts.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues
{
    public class AlertDescriptionNotExpandedPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("{8FC99A6E-4E8E-4D23-ADB6-3550A1A0D7C8}"); }
        }

        public override string PredefinedValue
        {
            get { return "No"; }
        }
    }
}

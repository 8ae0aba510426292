/*
 * Supplies the predefined choice "All" with a fixed Guid. Both properties are constant getters, so
 * the class holds no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveAllPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("30D5979D-35D9-4C7B-B2FA-33C902A2C1F9"); }
        }

        public override string PredefinedValue
        {
            get { return "All"; }            
        }
    }
}

/*
 * A predefined choice whose text is "Send For Review", in title case, identified by a fixed Guid.
 * The class has no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveSendForReviewPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("467BFF5A-86BC-425C-88B0-4C2C1A9710F7"); }
        }

        public override string PredefinedValue
        {
            get { return "Send For Review"; }            
        }
    }
}

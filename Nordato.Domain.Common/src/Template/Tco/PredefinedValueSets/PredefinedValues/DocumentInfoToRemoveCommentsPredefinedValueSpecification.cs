/*
 * A predefined choice whose text is "Comments", identified by a fixed Guid. Both getters return
 * constant values and keep no state.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveCommentsPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("82954390-2F80-40BD-88E4-4CB66B874637"); }
        }

        public override string PredefinedValue
        {
            get { return "Comments"; }            
        }
    }
}

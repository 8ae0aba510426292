/*
 * A predefined choice whose text is "Document Management Policy", longer than its class name
 * suggests, paired with a fixed Guid.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveManagementPolicyPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("867B6FB4-57DA-4BCF-BFC0-92E395EB6251"); }
        }

        public override string PredefinedValue
        {
            get { return "Document Management Policy"; }            
        }
    }
}

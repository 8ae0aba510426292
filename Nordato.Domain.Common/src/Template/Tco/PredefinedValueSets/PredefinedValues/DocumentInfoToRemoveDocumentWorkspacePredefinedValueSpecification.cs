/*
 * Provides the predefined choice "Document Workspace" under a fixed Guid. Both properties are
 * constant getters, so every instance behaves identically.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInfoToRemoveDocumentWorkspacePredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("108C3BE6-6848-4A21-9A86-21EE324C78E0"); }
        }

        public override string PredefinedValue
        {
            get { return "Document Workspace"; }            
        }
    }
}

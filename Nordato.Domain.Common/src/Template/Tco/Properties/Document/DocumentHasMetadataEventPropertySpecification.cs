/*
 * Declares the HasMetadata child of a document event as a CustomList property whose allowed values
 * are the true/false pair. A rule can therefore test whether the document was already classified.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentHasMetadataEventPropertySpecification : EventPropertySpecification
    {
        public DocumentHasMetadataEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("6EEF9B75-06A0-43B6-846A-2E10DC87B281"); } }

        public override String LocalName { get { return "HasMetadata"; } }

        public override String Description { get { return "Has a value of True if the document has already been classified; otherwise it has the value False"; }
        }
        public override Types.Api.PropertyType PropertyType { get { return Types.Api.PropertyType.CustomList; } }
        /// <summary>
        /// A new TrueFalsePredefinedValueSet is created on each read and its list is returned. The
        /// property offers exactly the values that set defines, the same as IsANewDocument and the
        /// SuggestClassification parameter.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

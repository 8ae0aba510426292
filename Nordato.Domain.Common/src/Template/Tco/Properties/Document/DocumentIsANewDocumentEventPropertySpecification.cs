/*
 * Declares the IsANewDocument child of a document event. It tells a newly created document apart
 * from a re-opened one, using a CustomList type limited to the true/false values.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentIsANewDocumentEventPropertySpecification : EventPropertySpecification
    {
        public DocumentIsANewDocumentEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("643BC4E2-1836-4B24-BE56-E4B6B2686A84"); } }

        public override String LocalName { get { return "IsANewDocument"; } }

        public override String Description { get { return "It specifies if the selected document is newly created or is an existing file being re-opened"; }
        }

        public override PropertyType PropertyType { get { return PropertyType.CustomList; } }

        /// <summary>
        /// A fresh TrueFalsePredefinedValueSet is built on each read. The choices therefore always
        /// match the shared set, and editing the returned list has no lasting effect.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

/*
 * Defines RmsApplied, a yes-or-no child of RmsAttributes that reports whether a rights-management
 * policy is applied to the document.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.RmsAttributes
{
    public class DocumentRmsAttributesRmsAppliedEventPropertySpecification : EventPropertySpecification
    {
        public DocumentRmsAttributesRmsAppliedEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("5F647F2D-3C33-494A-9C5C-9854D5070822"); } }
        public override string LocalName { get { return "RmsApplied"; } }
        public override string Description { get { return "Has a value of True if the document has a Rights management policy applied; False otherwise"; } }
        /// <summary>
        /// OptionList makes the value one of a fixed set of choices, here the true and false
        /// entries of TrueFalsePredefinedValueSet.
        /// </summary>
        public override PropertyType PropertyType { get { return PropertyType.OptionList; } }
        /// <summary>
        /// A new TrueFalsePredefinedValueSet is created on each read, and only its PredefinedValues
        /// list is returned.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues { get { return new TrueFalsePredefinedValueSet().PredefinedValues; } }
    }
}

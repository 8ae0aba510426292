/*
 * Declares a boolean attachment property for hidden Excel content, limited to the true and false
 * predefined values.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message.Attachment
{
    public class MessageAttachmentExcelHasHiddenContentEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The parent specification is passed to the base constructor unchanged.
        /// </summary>
        public MessageAttachmentExcelHasHiddenContentEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("586A128E-EED9-4AED-BE77-6FC2424B5890");
        public override string LocalName => "ExcelHasHiddenContent";
        public override string Description => "Whether an Excel document has hidden rows, columns or sheets.";
        /// <summary>
        /// Overrides the base property type with Boolean.
        /// </summary>
        public override PropertyType PropertyType => PropertyType.Boolean;

        /// <summary>
        /// A new TrueFalsePredefinedValueSet is built on each read, so each call returns a new
        /// two-item list.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new TrueFalsePredefinedValueSet().PredefinedValues;
    }
}

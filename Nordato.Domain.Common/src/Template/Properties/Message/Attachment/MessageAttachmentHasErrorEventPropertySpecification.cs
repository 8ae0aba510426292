/*
 * Declares a boolean attachment property that flags whether the attachment has an error, limited
 * to the true and false values.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message.Attachment
{
    public class MessageAttachmentHasErrorEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The parent is passed through to the base constructor.
        /// </summary>
        public MessageAttachmentHasErrorEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("3F2A0586-4A0E-4CC0-A862-04C34953191B");
        public override string LocalName => "HasError";
        public override string Description => "Whether the attachment has error";
        public override PropertyType PropertyType => PropertyType.Boolean;

        /// <summary>
        /// Creates a TrueFalsePredefinedValueSet on each read and returns its new list.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new TrueFalsePredefinedValueSet().PredefinedValues;
    }
}

/*
 * Declares a boolean attachment property saying whether the attachment is an Office document,
 * limited to true and false values.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message.Attachment
{
    public class MessageAttachmentIsOfficeDocEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The parent is forwarded to the base constructor.
        /// </summary>
        public MessageAttachmentIsOfficeDocEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("670CDF67-D88B-4914-981A-8F9E12B3F8A4");
        public override string LocalName => "IsOfficeDoc";
        public override string Description => "Whether the attachment is an Office Document";
        public override PropertyType PropertyType => PropertyType.Boolean;

        /// <summary>
        /// A fresh TrueFalsePredefinedValueSet list is returned on every read.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new TrueFalsePredefinedValueSet().PredefinedValues;
    }
}

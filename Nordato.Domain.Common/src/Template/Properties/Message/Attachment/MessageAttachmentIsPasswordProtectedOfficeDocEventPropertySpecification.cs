/*
 * Declares a boolean property for password protection of Office document attachments in
 * particular. It is separate from MessageAttachmentIsPasswordProtectedEventPropertySpecification.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message.Attachment
{
    public class MessageAttachmentIsPasswordProtectedOfficeDocEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The parent is handed to the base constructor unchanged.
        /// </summary>
        public MessageAttachmentIsPasswordProtectedOfficeDocEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("89BDB2E2-F035-4DC5-8F37-B782B912BFC9");
        public override string LocalName => "IsPasswordProtectedOfficeDoc";
        public override string Description => "Whether the Office document attachment is password protected";
        public override PropertyType PropertyType => PropertyType.Boolean;

        /// <summary>
        /// Returns a new list from TrueFalsePredefinedValueSet on each read, with true first.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new TrueFalsePredefinedValueSet().PredefinedValues;
    }
}

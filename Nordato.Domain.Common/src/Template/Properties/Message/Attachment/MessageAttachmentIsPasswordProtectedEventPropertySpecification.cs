/*
 * Declares a boolean attachment property for password protection of any attachment. It is distinct
 * from the Office-only variant, which has its own Id.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message.Attachment
{
    public class MessageAttachmentIsPasswordProtectedEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Forwards the parent to the base constructor.
        /// </summary>
        public MessageAttachmentIsPasswordProtectedEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("842AC52A-723C-4ECA-8C92-AFE100754391");
        public override string LocalName => "IsPasswordProtected";
        public override string Description => "Whether the attachment is password protected";
        public override PropertyType PropertyType => PropertyType.Boolean;

        /// <summary>
        /// A new true/false list is built on each read.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new TrueFalsePredefinedValueSet().PredefinedValues;
    }
}

/*
 * Describes the root Message property group, which has no value type of its own. It lists 25 child
 * properties, including sender, recipients, attachment counts and sizes, reply and forward flags,
 * subject and body with their lengths, metadata, original sender, user properties, Rms attributes
 * and the new-recipient flag. Each child is created with this instance as its parent.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Properties.Message;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties
{
    /// <summary>
    /// Only the implicit parameterless constructor exists, so this node is created without a
    /// parent.
    /// </summary>
    public class MessageEventPropertySpecification : EventPropertySpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("1E4B09EC-CC40-4FC0-BA89-8B3B1AD77002");}
        }

        public override string LocalName
        {
            get { return "Message";  }
        }

        public override string Description
        {
            get { return "Email message properties"; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.Undefined; }
        }

        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                // Each read builds a new list of 25 new child objects. Only the children's
                // constructors run here. Nested groups such as the original sender build their own
                // children only when their own SubProperties is read. The list order is the order
                // callers will see when they enumerate it.
                return new List<EventPropertySpecification>()
                {
                    new MessageItemTypeEventPropertySpecification(this),
                    new MessageSenderEventPropertySpecification(this),
                    new MessageAttachmentEventPropertySpecification(this),
                    new MessageRecipientEventPropertySpecification(this),
                    new MessageAttachmentCountEventPropertySpecification(this),
                    new MessageAttachmentErrorCountEventPropertySpecification(this),
                    new MessageAttachmentTotalSizeKbEventPropertySpecification(this),
                    new MessageRecipientCountEventPropertySpecification(this),
                    new MessageIsReplyOrForwardEventPropertySpecification(this),
                    new MessageIsReplyEventPropertySpecification(this),
                    new MessageIsForwardEventPropertySpecification(this),
                    new MessageHDLPResponseEventPropertySpecification(this),
                    new MessageVoltageSecuredEventPropertySpecification(this),
                    new MessageIsMailMergeEventPropertySpecification(this),
                    new MessageSubjectEventPropertySpecification(this),
                    new MessageSubjectLengthEventPropertySpecification(this),
                    new MessageBodyEventPropertySpecification(this),
                    new MessageBodyLengthEventPropertySpecification(this),
                    new MessageHasMetadataEventPropertySpecification(this),
                    new MessageMetadataEventPropertySpecification(this),
                    new MessageOriginalMetadataEventPropertySpecification(this),
                    new MessageOriginalSenderEventPropertySpecification(this),
                    new MessageUserPropertyEventPropertySpecification(this),
                    new MessageRmsAttributesEventPropertySpecification(this),
                    new MessageHasNewRecipientsEventPropertySpecification(this)
                };
            }
        }
    }
}

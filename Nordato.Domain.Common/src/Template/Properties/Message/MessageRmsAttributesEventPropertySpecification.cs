/*
 * Describes a message's Rms attribute group as a container property with no value type of its own.
 * Its two children report whether Rms was applied and which template name was applied. Both
 * children are created with this instance as their parent, under a parent given at construction.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Properties.Message.RmsAttributes;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageRmsAttributesEventPropertySpecification : EventPropertySpecification
    {
        public MessageRmsAttributesEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override string Description
        {
            get { return "Specifies the information of the document relating to whether Rights Management policy is enabled and applied or not"; }
        }

        public override Guid Id
        {
            get { return Guid.Parse("1077ADC1-61E1-47B5-9528-80D70B5E9F3F"); }
        }

        public override string LocalName
        {
            get { return "RmsAttributes"; }
        }

        public override PropertyType PropertyType
        {
            // The value type is Undefined because the values are carried by the two child
            // properties.
            get { return PropertyType.Undefined; }
        }

        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                // Every read returns a new two-item list with new child instances, so changes to
                // it do not persist.
                return new List<EventPropertySpecification>
                {
                    new MessageRmsAttributesRmsAppliedEventPropertySpecification(this),
                    new MessageRmsAttributesRmsTemplateNameAppliedEventPropertySpecification(this)
                };
            }
        }
    }
}

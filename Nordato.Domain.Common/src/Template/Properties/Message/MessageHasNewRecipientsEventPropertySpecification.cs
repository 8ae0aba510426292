/*
 * Describes a Bool message property that flags recipients who were not on the original message.
 * Its allowed values come from the shared true/false value set, and it sits under a parent given
 * at construction.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageHasNewRecipientsEventPropertySpecification : EventPropertySpecification
    {
        public MessageHasNewRecipientsEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("2E09088B-124D-404A-A946-E6F7B9E05394"); }
        }

        public override string LocalName
        {
            get { return "HasNewRecipients"; }
        }

        public override string Description
        {
            get { return "Message contains recipients that were not on the original message"; }
        }

        public override PropertyType PropertyType
        {
            // Bool is paired with the true/false predefined values below. Changing one without the
            // other would leave the offered values out of step with the type.
            get { return PropertyType.Bool; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // A new value set is created on each read, and only its PredefinedValues list is
                // returned. The set object itself is then discarded.
                return new TrueFalsePredefinedValueSet().PredefinedValues;
            }
        }
    }
}

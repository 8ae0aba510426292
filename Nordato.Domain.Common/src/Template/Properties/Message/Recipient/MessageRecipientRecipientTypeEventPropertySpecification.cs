/*
 * Defines an enum leaf for how a recipient is addressed, with its allowed values drawn from
 * RecipientTypePredefinedValueSet.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message.Recipient
{
    public class MessageRecipientRecipientTypeEventPropertySpecification : EventPropertySpecification
    {
        public MessageRecipientRecipientTypeEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "0FCE5A57-6DE8-42FD-B404-94AB62320233" ); }
        }
        public override string LocalName
        {
            get
            {
                return "RecipientType";
            }
        }
        public override string Description
        {
            get { return "The type of recipient (TO/CC/BCC)"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Enum; }
        }
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // A new value set is constructed on each read and only its list is returned, so
                // the allowed recipient types are defined entirely by that set, not here.
                var set = new RecipientTypePredefinedValueSet();
                return set.PredefinedValues;
            }
        }
    }
}

/*
 * Defines a true/false enum leaf for whether a recipient is an unexpanded distribution list. The
 * class has no access modifier, so it is internal to its assembly, and the public Recipient
 * composite is what exposes its instances.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message.Recipient
{
    class MessageRecipientIsDistributionListEventPropertySpecification : EventPropertySpecification
    {
        public MessageRecipientIsDistributionListEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        /// <summary>
        /// Unlike most of its siblings, Id is typed as the imported Guid rather than System.Guid;
        /// both name the same type.
        /// </summary>
        public override Guid Id
        {
            get { return System.Guid.Parse("7B40CC31-9B35-4DC5-9F5C-69244449F571"); }
        }

        public override string LocalName
        {
            get
            {
                return "IsDistributionList";
            }
        }

        public override string Description
        {
            get { return "Is recipient an un-expanded Distribution List"; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.Enum; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

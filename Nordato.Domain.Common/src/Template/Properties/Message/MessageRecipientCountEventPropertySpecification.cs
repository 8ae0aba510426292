/*
 * Defines a leaf property for the number of recipients, gated by TrustedDomains like the Recipient
 * and Sender composites.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageRecipientCountEventPropertySpecification : EventPropertySpecification
    {
        public MessageRecipientCountEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "E6ABE4FB-B1E3-4665-BE6B-C660D059E4CE" ); }
        }
        public override string LocalName
        {
            get
            {
                // The count is a node separate from the multi-valued Recipient composite; nothing
                // in this class ties its value to the number of Recipient entries.
                return "RecipientCount";
            }
        }
        public override string Description
        {
            get { return "The total number of recipients to the message"; }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>() { ProductFeature.TrustedDomains }; }
        }
    }
}

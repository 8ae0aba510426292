/*
 * Defines a true/false enum leaf in the RmsAttributes group for whether a rights-management policy
 * is applied. It declares no ProductFeatures, so licensing falls to the base class.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message.RmsAttributes
{
    public class MessageRmsAttributesRmsAppliedEventPropertySpecification : EventPropertySpecification
    {
        public MessageRmsAttributesRmsAppliedEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        /// <summary>
        /// Members here appear in the order Description, Id, LocalName, which has no effect on
        /// behaviour.
        /// </summary>
        public override string Description
        {
            get { return "Has a value of True if the document has a Rights management policy applied; False otherwise"; }
        }

        public override System.Guid Id
        {
            get { return System.Guid.Parse("B2850D6E-0438-4B57-B911-E7298EC9B840"); }
        }

        public override string LocalName
        {
            get
            {
                return "RmsApplied";
            }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.Enum; }
        }
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // Built from a fresh TrueFalsePredefinedValueSet on each read, matching the other
            // boolean properties.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

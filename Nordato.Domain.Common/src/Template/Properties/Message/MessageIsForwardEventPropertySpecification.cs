/*
 * Defines a true/false enum leaf for whether the message is a forward. It has no ProductFeatures
 * override, unlike the TmiMetadata-gated HasMetadata property.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageIsForwardEventPropertySpecification : EventPropertySpecification
    {
        public MessageIsForwardEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "FCB93C6B-5F60-4BAC-95F3-428C21F85A0A" ); }
        }
        public override string LocalName
        {
            get
            {
                return "IsForward";
            }
        }
        public override string Description
        {
            get { return "Set to 'True' if message is a forward, 'False' otherwise"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Enum; }
        }
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // Each read creates a new TrueFalsePredefinedValueSet and hands back its list, keeping
            // this enum's choices in step with the other boolean message properties built from the
            // same set.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

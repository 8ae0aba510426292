/*
 * Defines a true/false enum leaf for whether the message is a reply, distinct from the IsForward
 * and IsReplyOrForward properties, each of which carries its own identifier.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageIsReplyEventPropertySpecification : EventPropertySpecification
    {
        public MessageIsReplyEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "9BA15673-7E16-4DE2-BDD8-A14FB930E3CE" ); }
        }
        public override string LocalName
        {
            get
            {
                return "IsReply";
            }
        }
        public override string Description
        {
            get { return "Set to 'True' if message is a reply, 'False' otherwise"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Enum; }
        }
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // The value list comes from a new TrueFalsePredefinedValueSet on each read rather than
            // a cached one, so no set instance is shared between calls.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

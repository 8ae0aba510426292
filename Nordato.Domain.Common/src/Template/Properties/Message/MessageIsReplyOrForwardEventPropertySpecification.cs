/*
 * Defines a true/false enum leaf that stands as a separate property beside IsReply and IsForward.
 * This class holds no logic combining the other two flags; it only declares its own identifier,
 * name, enum type and values.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageIsReplyOrForwardEventPropertySpecification : EventPropertySpecification
    {
        public MessageIsReplyOrForwardEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "76B0DBEE-3C5C-4C24-9138-0DDAECBFF58D" ); }
        }
        public override string LocalName
        {
            get
            {
                return "IsReplyOrForward";
            }
        }
        public override string Description
        {
            get { return "Set to 'True' if message is a reply or forward, 'False' otherwise"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Enum; }
        }
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // The same freshly built TrueFalsePredefinedValueSet as the other boolean properties,
            // so all three reply and forward flags accept identical values.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

/*
 * Describes a Bool message property that is true when the secure-mail setting is set to secure the
 * message. It offers the shared true/false values and sits under a parent given at construction.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageVoltageSecuredEventPropertySpecification : EventPropertySpecification
    {
        public MessageVoltageSecuredEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("BC9DCE88-B075-4A64-B356-CD215797D75C");}
        }

        public override string LocalName
        {
            get { return "VoltageSecured"; }
        }

        public override string Description
        {
            get { return "Set to 'True' if Voltage SecureMail is set to secure this message."; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.Bool; }
        }
        
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new true/false set is created on each read, and its list is returned. The result
            // is never cached or shared.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

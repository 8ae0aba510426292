/*
 * Defines a true/false enum leaf reporting whether an external data-loss scanner rejected the
 * message. It declares no ProductFeatures, so licensing falls to the base class.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageHDLPResponseEventPropertySpecification : EventPropertySpecification
    {
        public MessageHDLPResponseEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "82215305-6501-40A5-9C6F-DF5118903B81" ); }
        }
        public override string LocalName
        {
            get
            {
                // The exposed name is HDLPRejected even though the class name speaks of a
                // response; this string, not the class name, is what the node exposes.
                return "HDLPRejected";
            }
        }
        public override string Description
        {
            get { return "Set to 'True' if McAfee HDLP is installed and rejected the message. 'False' if HDLP not installed, or it passed the message."; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Enum; }
        }
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new TrueFalsePredefinedValueSet is built on each read, and its value list is
            // returned as is.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

/*
 * Describes a Bool message property that marks messages that look like the result of a mail merge.
 * It offers the shared true/false predefined values and sits under a parent passed to the base
 * class.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageIsMailMergeEventPropertySpecification : EventPropertySpecification
    {
        public MessageIsMailMergeEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("E9900628-5CE7-4FC0-8884-A7FE81B1C59E"); }
        }

        public override string LocalName
        {
            get { return "IsMailMerge"; }
        }

        public override string Description
        {
            get { return "Set to 'True' if this message appears to be the results of a MailMerge operation."; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.Bool; }
        }
        
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new true/false set is built on every read, so the returned list is not shared
            // between callers.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

/*
 * Defines a leaf for the name of the applied rights-management template, the text companion of the
 * RmsApplied flag. It overrides only Description, Id and LocalName, so the value type stays at the
 * base default.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties.Message.RmsAttributes
{
    public class MessageRmsAttributesRmsTemplateNameAppliedEventPropertySpecification : EventPropertySpecification
    {
        public MessageRmsAttributesRmsTemplateNameAppliedEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override string Description
        {
            get { return "Specifies the name of the RMS Template currently used by the document"; }
        }

        public override Guid Id
        {
            get { return System.Guid.Parse("C5134379-8BD2-4D59-B31B-03FACA14C21A"); }
        }

        public override string LocalName
        {
            get
            {
                return "RmsTemplateNameApplied";
            }
        }
    }
}

/*
 * Specifies the RmsTemplate leaf property of a file event with a fixed Guid; unlike RmsProtected,
 * it keeps the base property type and offers no predefined values.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileRmsTemplateEventPropertySpecification : EventPropertySpecification
    {
        public TiFileRmsTemplateEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            // The same fixed Id for every instance.
            get { return Guid.Parse("E7F64256-EEC7-46D3-9B38-7A319281FA6E"); }
        }

        public override string LocalName
        {
            get { return "RmsTemplate"; }
        }

        public override string Description
        {
            get { return "The name of RMS template applied to the file"; }
        }
    }
}

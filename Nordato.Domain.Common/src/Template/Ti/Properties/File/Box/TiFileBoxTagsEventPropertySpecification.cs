/*
 * Describes the Box Tags event property: a fixed Guid, the local name Tags and a short
 * description. It derives from EventPropertySpecification and overrides neither PropertyType nor
 * PredefinedValues, so both keep their base class values.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Box
{
    public class TiFileBoxTagsEventPropertySpecification : EventPropertySpecification
    {
        public TiFileBoxTagsEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("BEE51FB1-30C4-4B4D-A933-A2BEDFE4E6A0"); }
        }

        public override string LocalName
        {
            get { return "Tags"; }
        }

        public override string Description
        {
            get { return "Box file tags"; }
        }
    }
}

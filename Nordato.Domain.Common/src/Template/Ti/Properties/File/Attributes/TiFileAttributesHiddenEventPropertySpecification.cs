/*
 * Reuses FileAttributesHiddenEventPropertySpecification with a separate fixed Guid as its Id. The
 * parent is forwarded to the base constructor, and every other member is inherited unchanged.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File.Attributes;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Attributes
{
    public class TiFileAttributesHiddenEventPropertySpecification : FileAttributesHiddenEventPropertySpecification
    {
        public TiFileAttributesHiddenEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("536029A7-15AD-4ADB-BC2A-2596F329C509"); }
        }
    }
}

/*
 * Defines the UserProperty composite for custom properties on a message. It has no fixed children
 * and is marked flexible, like the attachment MSOfficeCustom node, but it is licensed by
 * CustomXHeader.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message
{
    public class MessageUserPropertyEventPropertySpecification : EventPropertySpecification
    {
        public MessageUserPropertyEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override System.Guid Id
        {
            get { return System.Guid.Parse( "D5BC17B5-4F0F-4C79-8F60-49048F56E4F1" ); }
        }
        public override string LocalName
        {
            get
            {
                return "UserProperty";
            }
        }
        public override string Description
        {
            get { return "UserProperties of the email message"; }
        }
        public override PropertyType PropertyType
        {
            get { return PropertyType.Composite; }
        }

        /// <summary>
        /// This class lists no names for the properties this node can hold; it only marks the node
        /// as flexible.
        /// </summary>
        public override bool IsFlexibleProperty
        {
            get { return true; }
        }
        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>() { ProductFeature.CustomXHeader }; }
        }
    }
}

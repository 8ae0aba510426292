/*
 * Declares the System Notification event action as fixed data. It has a fixed id, the same text
 * for Name and DisplayName, four notification parameters, and the SystemNotification product
 * feature.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
    public class SystemNotificationEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("5540fd29-6612-478f-a81e-1f930e8864df"); }
        }

        public override string Name
        {
            get { return "System Notification"; }
        }

        public override string DisplayName
        {
            get { return "System Notification"; }
        }

        public override string Description
        {
            get { return "Sends a system notification."; }
        }

        /// <summary>
        /// Being sealed, this parameter list cannot be replaced by a subclass. It holds four
        /// parameters in a fixed order: notification type, topic name, tombstone, and additional
        /// notification properties. The list is rebuilt on every get.
        /// </summary>
        public sealed override IList<ParameterSpecification> Parameters
        {
            get
            {
                return new List<ParameterSpecification>
                {
                    new NotificationTypeParameterSpecification(),
                    new TopicNameParameterSpecification(),
                    new TombstoneParameterSpecification(),
                    new AdditionalNotificationPropertiesParameterSpecification()
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature> { ProductFeature.SystemNotification }; }
        }
    }
}

/*
 * Supplies the Event property's predefined values. It flattens the events of every installed
 * product, in product order and then in event order. Each value pairs the event's predefined value
 * id with its event name.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Context
{
    public class ContextEventEventPropertySpecification : EventPropertySpecification
    {
        private readonly IList<EcaProductSpecification> installedProducts;

        public ContextEventEventPropertySpecification(IList<EcaProductSpecification> installedProducts)
        {
            this.installedProducts = installedProducts;
        }

        public override Guid Id
        {
            get { return Guid.Parse("BCA3731D-1A98-4C5A-85BB-5DD749693A4A"); }
        }

        public override string LocalName
        {
            get { return "Event"; }
        }

        public override string Description
        {
            get { return "The name of event which the product has sent."; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                List<PredefinedValueSpecification> predefinedValues = new List<PredefinedValueSpecification>();

                // Unlike the Version property, this loop removes no duplicates, so two products
                // reporting the same event id give two entries. An empty product list gives an
                // empty list, and the list is rebuilt on every get.
                foreach (var product in this.installedProducts)
                {
                    foreach (var eventInformation in product.Events)
                    {
                        predefinedValues.Add(new ContextEventPredefinedValueSpecification(eventInformation.PredefinedValueIdForEvent, eventInformation.EventName));
                    }
                }

                return predefinedValues;
            }
        }
    }
}

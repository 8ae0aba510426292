/*
 * Defines the Context property as a container for six sub-properties; its own PropertyType is
 * NotSet. Every sub-property receives the same installed-product list. Product, Version and Event
 * build predefined values from that list, while Platform, UserName and UserDomainName ignore it.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Context
{
    public class ContextEventPropertySpecification : EventPropertySpecification
    {
        private readonly IList<EcaProductSpecification> installedProducts;

        public ContextEventPropertySpecification(IList<EcaProductSpecification> installedProducts)
        {
            this.installedProducts = installedProducts;
        }

        public override Guid Id
        {
            get { return Guid.Parse("4895F44C-C225-4753-B4CF-346C6B1E362A"); }
        }

        public override string LocalName
        {
            get { return "Context"; }
        }

        public override string Description
        {
            get { return "Contains properties specific to the context of the event."; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.NotSet; }
        }

        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                // A fresh list of new instances is built on every get, so a caller that edits the
                // returned list does not change what later reads see. The order written here is
                // the order callers get.
                return new List<EventPropertySpecification>
                {
                    new ContextProductEventPropertySpecification(this.installedProducts),
                    new ContextVersionEventPropertySpecification(this.installedProducts),
                    new ContextEventEventPropertySpecification(this.installedProducts),
                    new ContextUserNameEventPropertySpecification(this.installedProducts),
                    new ContextUserDomainNameEventPropertySpecification(this.installedProducts),
                    new ContextPlatformEventPropertySpecification(this.installedProducts)
                };
            }
        }
    }
}

/*
 * Describes the MailUser property group. The group has no value type of its own (Undefined) and
 * exists to hold three children, for the user's address, domain and display name. Each child is
 * created with this instance as its parent.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Properties.MailUser;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties
{
    /// <summary>
    /// No constructor takes a parent, so this node is created through the implicit parameterless
    /// constructor rather than beneath another property.
    /// </summary>
    public class MailUserEventPropertySpecification : EventPropertySpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("C7E7C271-FF6D-4C5A-B9F7-AF65436F9655"); }
        }

        public override string LocalName
        {
            get { return "MailUser"; }
        }

        public override string Description
        {
            get { return "MailUser properties"; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.Undefined; }
        }

        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                // Every read builds a new list and three new child objects. Changes made to a
                // returned list are therefore lost, and the children from two reads are different
                // instances.
                return new List<EventPropertySpecification>()
                {
                    new MailUserAddressEventPropertySpecification(this),
                    new MailUserDomainEventPropertySpecification(this),
                    new MailUserDisplayNameEventPropertySpecification(this)
                };
            }
        }
    }
}

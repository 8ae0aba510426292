/*
 * Reuses the general opt-in property unchanged apart from its Id. This variant is distinct by Id
 * but shares its name, description and type.
 */
using System;
using Nordato.Domain.Common.Template.Properties.UserOptions;

namespace Nordato.Domain.Common.Template.Tco.Properties
{
    public class TcoUserOptionsOptInEventPropertySpecification : UserOptionsOptInEventPropertySpecification
    {
        public TcoUserOptionsOptInEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("AF1BDD14-8CE8-419C-9CAF-2F274609540A"); } }

    }
}

/*
 * A variant of the Environment property that has its own Id. It keeps the name, description, type
 * and flexible flag it inherits.
 */
using System;

namespace Nordato.Domain.Common.Template.Shared.Properties
{
    public class TcoEnvironmentEventPropertySpecification : EnvironmentEventPropertySpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("E775131E-9348-41AE-9E9D-E9C7C6D8D70C"); }
        }
    }
}

/*
 * Gives the Environment property a separate Id and inherits all of its other members unchanged.
 */
using System;

namespace Nordato.Domain.Common.Template.Shared.Properties
{
    public class TmcEnvironmentEventPropertySpecification : EnvironmentEventPropertySpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("27A0CCF2-6002-4987-869E-3B0F332FF237"); }
        }
    }
}

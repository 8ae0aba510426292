/*
 * Describes the Environment property group, which has no value type of its own. It is marked as a
 * flexible property. It serves as the base for the Tco, Ti and Tmc variants, which change only the
 * Id.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Shared.Properties
{
    public class EnvironmentEventPropertySpecification : EventPropertySpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("B1FE55B6-2864-4A8B-94E7-238B38D595AB"); }
        }

        public override string LocalName
        {
            get { return "Environment"; }
        }

        public override string Description
        {
            get { return "The Environment Properties"; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.Undefined; }
        }

        /// <summary>
        /// The flag is true for this class and for each subclass shown, since none of them
        /// overrides it.
        /// </summary>
        public override bool IsFlexibleProperty
        {
            get { return true; }
        }
    }
}

/*
 * Describes a Bool user-option property that is 'True' when the OptIn option is checked. It offers
 * the shared true/false predefined values and sits under a parent passed to the base class.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Properties.UserOptions
{
    public class UserOptionsOptInEventPropertySpecification : EventPropertySpecification
    {
        public UserOptionsOptInEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("E58AD4F6-6970-4847-A5CE-5FDE756F5158"); }
        }

        public override string LocalName
        {
            get { return "OptIn"; }
        }

        public override string Description
        {
            get { return "Set to 'True' if OptIn option is checked, 'False' if otherwise."; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.Bool; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new true/false set is built on each read, and its PredefinedValues list is
            // returned. No result is cached between reads.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

/*
 * Describes the Box PasswordProtected event property with a fixed Guid, a local name, a
 * description, the System property type and true/false choices from TrueFalsePredefinedValueSet.
 * The Dropbox property shares its LocalName but has a different Guid and namespace.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Box
{
    public class TiFileBoxPasswordProtectedEventPropertySpecification : EventPropertySpecification
    {
        public TiFileBoxPasswordProtectedEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("C04B6A9D-D443-4AAE-9271-FE9AD3964C0B"); }
        }

        public override string LocalName
        {
            get { return "PasswordProtected"; }
        }

        public override string Description
        {
            get { return "It specifies if the Box file is password protected."; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.System; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // Each read builds a new value set and returns its list.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

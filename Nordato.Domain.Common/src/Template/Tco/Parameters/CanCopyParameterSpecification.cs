/*
 * Describes the optional CopyContent parameter as a true/false choice. It has a constant identity
 * and label, a default of "False", a combo-box editor with text input, and the choices from
 * TrueFalsePredefinedValueSet. No state is kept, since every property returns a literal or builds
 * its value when read.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class CanCopyParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            // The Guid is parsed from this literal on each read, so the string is the only source
            // of the identity this spec reports.
            get { return Guid.Parse("c020c284-95ff-414e-9c31-504a499f5354"); }
        }

        public override string Name
        {
            get { return "CopyContent"; }
        }

        public override string DisplayName
        {
            get { return "Copy Content"; }
        }

        public override string DefaultValue
        {
            get { return "False"; }
        }

        public override string Description
        {
            get { return "Allow users with read access to copy content"; }
        }

        public override bool IsRequired { get { return false; } }

        public override UiDisplayMode DisplayMode { get { return UiDisplayMode.ComboBox; } }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.TextInput; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // Each read constructs a new TrueFalsePredefinedValueSet rather than reusing one.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

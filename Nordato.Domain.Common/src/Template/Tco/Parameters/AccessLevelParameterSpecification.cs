/*
 * Describes the required AccessLevel template parameter. It has a fixed identity, key and label, a
 * default of "Read", a combo-box editor that takes text input, and choices from
 * AccessLevelPredefinedValueSets. Each property is a getter that returns a literal or builds its
 * value on demand, so an instance holds no state of its own.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class AccessLevelParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            // Guid.Parse runs on every read and yields the same value each time, because the
            // literal never changes.
            get { return Guid.Parse("b7532f9d-9c06-447b-afe4-0ddcd9bd12fc"); }
        }

        public override string Name
        {
            get { return "AccessLevel"; }
        }

        public override string DisplayName
        {
            get { return "Access Level"; }
        }

        public override string DefaultValue
        {
            get { return "Read"; }
        }

        public override string Description
        {
            get { return "Permission access level to apply"; }
        }

        public override bool IsRequired { get { return true; } }

        public override UiDisplayMode DisplayMode { get { return UiDisplayMode.ComboBox; } }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.TextInput; }
        }

        /// <summary>
        /// A new AccessLevelPredefinedValueSets is constructed on each read and its
        /// PredefinedValues handed back. Nothing is cached here.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get { return new AccessLevelPredefinedValueSets().PredefinedValues; }
        }
    }
}

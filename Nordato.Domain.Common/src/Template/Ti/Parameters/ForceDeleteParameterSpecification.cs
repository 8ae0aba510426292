/*
 * Defines the required ForceDelete parameter, displayed as Force Delete, with a fixed Guid, a text
 * default of False, Administrator display mode and a Fixed restriction to the choices of
 * TrueFalsePredefinedValueSet. Its shape matches the copy, move and rename flags; only the Guid,
 * the names and the description differ.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class ForceDeleteParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("f6c83319-a1aa-47a0-b432-f749e4a9c1ac"); }
        }

        public override string Name
        {
            get { return "ForceDelete"; }
        }

        public override string DisplayName
        {
            get { return "Force Delete"; }
        }

        public override string DefaultValue
        {
            // The default is held as the text False, not as a bool value.
            get { return "False"; }
        }

        public override string Description
        {
            get { return "When false deletes file only if all previous actions succeeded."; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.Administrator; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Fixed; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // The value set is built anew on each read, and no list is cached in this class.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

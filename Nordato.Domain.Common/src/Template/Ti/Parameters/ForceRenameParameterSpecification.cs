/*
 * Defines the required ForceRename parameter, displayed as Force Rename, with a fixed Guid, a text
 * default of False, Administrator display mode and a Fixed restriction to
 * TrueFalsePredefinedValueSet choices. Except for the value list, which is rebuilt on every read,
 * every getter returns a constant.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Parameters
{
    public class ForceRenameParameterSpecification : ParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("20910C17-981B-4A1F-88C1-F9555D02D4D5"); }
        }

        public override string Name
        {
            get { return "ForceRename"; }
        }

        public override string DisplayName
        {
            get { return "Force Rename"; }
        }

        public override string DefaultValue
        {
            // The default is kept as text, and this class does not check it against the allowed
            // values.
            get { return "False"; }
        }

        public override string Description
        {
            get { return "When false renames file only if all previous actions succeeded."; }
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
            // A new value set object is created on each read.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }
    }
}

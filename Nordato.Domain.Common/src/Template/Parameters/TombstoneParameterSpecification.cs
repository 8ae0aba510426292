/*
 * Defines the required Tombstone parameter. Its value is chosen from a true/false drop-down and
 * defaults to the text "True".
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class TombstoneParameterSpecification : ParameterSpecification
    {
        #region Implementation Details

        public override Guid Id
        {
            // Parsed from the same constant on every read; LicensedFeatureManager registers
            // parameter features under this id when the parameter appears in an action's
            // Parameters.
            get { return Guid.Parse(@"f2d54638-f0d3-4841-b065-4361c30757cc"); }
        }

        public override string Name
        {
            get { return "Tombstone"; }
        }

        public override string DisplayName
        {
            get { return "Tombstone"; }
        }

        public override string DefaultValue
        {
            // Held as text, like every default value here, and not as a bool.
            get { return "True"; }
        }

        public override string Description
        {
            get { return "Use the Topic’s template data with the action."; }
        }

        public override bool IsRequired
        {
            get { return true; }
        }

        public override UiDisplayMode DisplayMode
        {
            get { return UiDisplayMode.DropDownComplex; }
        }

        public override ParameterValueRestriction ValueMode
        {
            get { return ParameterValueRestriction.Specified; }
        }

        public override System.Collections.Generic.IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new TrueFalsePredefinedValueSet is built on each read, so each caller gets its own
            // list.
            get { return new TrueFalsePredefinedValueSet().PredefinedValues; }
        }

        #endregion
    }
}

/*
 * Defines the optional AddUserProperty parameter, a drop-down whose choices come from
 * YesNoPredefinedValueSet and whose default is the text "No".
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Parameters
{
    public class UserPropertyParameterSpecification : ParameterSpecification
    {
        #region Implementation Details

        public override Guid Id
        {
            // Parsed from the same constant on every read; LicensedFeatureManager uses this id as
            // its licensing key for the parameter.
            get { return Guid.Parse(@"d9594e61-7f50-4d97-b3f3-46a0cb209bb4"); }
        }

        public override string Name
        {
            get { return "AddUserProperty"; }
        }

        public override string DisplayName
        {
            get { return "Add as UserProperty"; }
        }

        public override string DefaultValue
        {
            // The default is the text "No", from a Yes/No set, unlike the Tombstone parameter,
            // which uses a True/False set.
            get { return "No"; }
        }

        public override string Description
        {
            get { return "Adds a UserProperty of the same name/type/value."; }
        }

        public override bool IsRequired
        {
            get { return false; }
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
            // A new YesNoPredefinedValueSet is built on each read, so each caller gets its own
            // list.
            get { return new YesNoPredefinedValueSet().PredefinedValues; }
        }

        #endregion
    }
}
